namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The topics of one device, formatted with {0} the product key and {1} the serial number. The device
    /// publishes under "up" and subscribes to everything under "down"; the server answers a request on
    /// "up/NAME" with an <see cref="MQResult"/> on "down/NAME_reply".
    /// </summary>
    public static class DevTopics
    {
        public const string Up = "/{0}/{1}/up/";
        public const string Down = "/{0}/{1}/down/";
        public const string ReplySuffix = "_reply";

        public const string PUBTopic_LW = Up + "lw";
        public const string Register = Up + "register";
        public const string Online = Up + "online";
        public const string Offline = Up + "offline";
        public const string LiveData = Up + "livedata";
        public const string Status = Up + "status";
        public const string Unbind = Up + "unbind";

        /// <summary>
        /// The reply to the SCPI command of request {2}, received on "down/cmds".
        /// </summary>
        public const string Cmds_reply = Up + "cmds_reply/{2}";

        /// <summary>
        /// The user's answer to a bind request received on "down/bindverify".
        /// </summary>
        public const string BindVerifyInfo_reply = Up + "bindverify_reply";

        /// <summary>
        /// Everything the server sends to the device.
        /// </summary>
        public const string Subscription = Down + "#";
    }
}
