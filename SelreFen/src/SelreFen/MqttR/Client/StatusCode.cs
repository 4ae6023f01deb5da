namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Response status codes.
    /// </summary>
    /// <seealso cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec10.html"/>
    public enum StatusCode
    {
        /// <summary>
        /// The 200 (Ok) status code indicates that the request was successful.
        /// </summary>
        OK = 200,

        /// <summary>
        /// The 204 (No Content) status code indicates that the server successfully processed
        /// the request and is not returning any content.
        /// </summary>
        NoContent = 204,

        //400~499:client side errors

        /// <summary>
        /// The 400 (Bad Request) status code indicates that the request cannot be fulfilled due
        /// to bad syntax.
        /// </summary>
        BadRequest = 400,

        /// <summary>
        /// The 401 (Unauthorized) status code indicates that the request requires user authentication.
        /// </summary>
        Unauthorized = 401,

        /// <summary>
        /// The 403 (Forbidden) status code indicates that the server understood the request, but is
        /// refusing to fulfill it.
        /// </summary>
        Forbidden = 403,

        /// <summary>
        /// The 404 (Not Found) status code indicates that the server has not found anything matching
        /// the request.
        /// </summary>
        NotFound = 404,

        /// <summary>
        /// The 408 (Request Timeout) status code indicates that the client did not produce a request
        /// within the time that the server was prepared to wait.
        /// </summary>
        RequestTimeout = 408,


        /// <summary>
        /// The 410 (Gone) status code indicates that the requested resource is no longer available 
        /// at the server and no forwarding address is known.
        /// </summary>
        Gone = 410,


        //500~599:server side errors

        /// <summary>
        /// The 501 (Not Implemented) status code indicates that the server does not support the 
        /// functionality required to fulfill the request.
        /// </summary>
        NotImplemented = 501,

        /// <summary>
        /// The 503 (Service Unavailable) status code indicates that the server is unable to handle
        /// the request due to a temporary overloading or maintenance of the server.
        /// </summary>
        ServiceUnavailable = 503
    }
}
