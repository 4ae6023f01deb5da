/*
 * Maintains one MQTT link from the device to the server and reports its progress through Devstate
 * and events. Enable builds the client with a retained last-will message and starts two background
 * threads. Connecting retries until connected, registers, waits for the device to come online and
 * then opens a reset event. TimingUpLoad waits on that event and publishes serialized live data
 * every uploadInterval seconds. Controller events also publish live data at once while online. A
 * closed link runs ConnectBreak, which closes the upload gate and starts a fresh connect thread;
 * Disable stops everything and disposes the client.
 */
namespace ALVENEX.CloudClient.LinkToServer
{
    using System;
    using System.Text;
    using System.Threading;
    using ALVENEX.Module.Controller;
    using SelreFen.IO.Log;
    using ALVENEX.Core.Settings;
    using SelreFen.MqttR.Client;
    using SelreFen.MqttR.Client.Serialization;
    using ZXing;
    using ZXing.QrCode;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using SelreFen.Protocols.SCPI;
    using SelreFen.IO.Profile;

    public delegate void LinkedToServerChangedHandler();
    /// <summary>
    /// Receives the state just stored by the Devstate setter, on the thread that set it.
    /// </summary>
    public delegate void OnClientStateChangedEventHandler(DevState state);
    public delegate void OnDevRelationRefleshhandle();
    public delegate void OnQRcodeRequestInfoChangedEventHandler();
    public delegate void UpdateIntervalChangedHandler(int interval);

    
    public static class ClientWrapper
    {
        #region 变量
        /// <summary>
        /// Backing delegate for OnClientStateChanged; the explicit accessors store handlers here so
        /// the Devstate setter can invoke them directly.
        /// </summary>
        private static OnClientStateChangedEventHandler clientStateChanged;

        public static event OnClientStateChangedEventHandler OnClientStateChanged
        {
            add
            {
                ClientWrapper.clientStateChanged += value;
            }
            remove
            {
                ClientWrapper.clientStateChanged -= value;
            }
        }

        /// <summary>
        /// Raised after binding info changes: by Refresh, by DeleRelation, and by the status_reply
        /// and unbind_reply messages handled in Reced.
        /// </summary>
        private static OnDevRelationRefleshhandle devRelationReflesh;
        
        public static event OnDevRelationRefleshhandle DevRelationReflesh
        {
            add
            {
                ClientWrapper.devRelationReflesh += value;
            }
            remove
            {
                ClientWrapper.devRelationReflesh -= value;
            }
        }


        /// <summary>
        /// Raised on every assignment to QRcodeRequestInfo, including the null stored when a
        /// bindverify message fails to parse.
        /// </summary>
        private static OnQRcodeRequestInfoChangedEventHandler qrCodeRequestInfoChanged;
        
        public static event OnQRcodeRequestInfoChangedEventHandler OnQRcodeRequestInfoChanged
        {
            add
            {
                ClientWrapper.qrCodeRequestInfoChanged += value;
            }
            remove
            {
                ClientWrapper.qrCodeRequestInfoChanged -= value;
            }
        }
       
        private static DevState _Devstate;
       
        /// <summary>
        /// Writes go under lockObj_State, but the getter reads without it. Handlers run after the
        /// lock is released, with whatever _Devstate holds at that moment. Every set raises the
        /// event, even when the value is unchanged.
        /// </summary>
        public static DevState Devstate
        {
            get
            {
                return ClientWrapper._Devstate;
            }
            set
            {
                lock (ClientWrapper.lockObj_State)
                {
                    ClientWrapper._Devstate = value;
                }
                if (ClientWrapper.clientStateChanged != null)
                    ClientWrapper.clientStateChanged(ClientWrapper._Devstate);
            }
        }

        /// <summary>
        /// Null until Enable creates it and again after Disable. Connecting, Refresh and
        /// DeleRelation check for null before using it; the other members assume it is set.
        /// </summary>
        public static SelreFen.MqttR.Client.MqttR Client = null;

      
        /// <summary>
        /// Binding info last received from the server. It starts with TenantName taken from the
        /// stored company name, is replaced by status replies and Refresh, and becomes null on
        /// unbind.
        /// </summary>
        public static SelreFen.MqttR.Client.DeviceBindingInfo devBindingInfo = new SelreFen.MqttR.Client.DeviceBindingInfo() { TenantName=(LinkProfile.CompanyName==""?string.Empty:LinkProfile.CompanyName)};

        /// <summary>
        /// Guards only writes to _Devstate.
        /// </summary>
        private static object lockObj_State = new object();
        private static LinkClient _client = null;
        private static string DeviceSn;
        private static string ProductKey;
        /// <summary>
        /// Exit request for Connecting, which checks it before each connect attempt and each
        /// registration round. DisposeConnectThread sets it, and it is cleared before a new connect
        /// thread starts.
        /// </summary>
        private static bool isNeedDisConnect = false;
        /// <summary>
        /// One LiveData instance, refilled by InitialData before every publish; both the upload
        /// thread and TriggerLivedata use it.
        /// </summary>
        private static LiveData ld = new LiveData();
        /// <summary>
        /// Stop request for TimingUpLoad, seen only while that thread is looping in its not-online
        /// branch.
        /// </summary>
        private static bool isDisposeUpLoadThread = false;
        /// <summary>
        /// Seconds between periodic uploads, read once from LinkProfile.UpdateInterval in the
        /// static constructor.
        /// </summary>
        private static int uploadInterval;
        private static Thread UploadThread = null;
        private static Thread ConnectThread = null;
        /// <summary>
        /// Starts unsignaled; Connecting sets it once the device is online, and ConnectBreak resets
        /// it. Because it is manual-reset, it stays open, so TimingUpLoad keeps looping until it is
        /// reset.
        /// </summary>
        private static ManualResetEvent _uploadManualResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Consecutive failed connect attempts, used to lengthen the retry delay; Enable and a
        /// successful connect reset it.
        /// </summary>
        private static int falierCount = 0;
        private static Controller _controller = ALVENEX.Module.Controller.Controller.Entity;

        #endregion
        private static SelreFen.MqttR.Client.BindVerifyInfo _QRcodeRequestInfo = null;
        
        /// <summary>
        /// Latest bind-verify request from the server. ResponseQRRequest reads its UserId, so it
        /// must be non-null before replying.
        /// </summary>
        public static SelreFen.MqttR.Client.BindVerifyInfo QRcodeRequestInfo
        {
            get { return ClientWrapper._QRcodeRequestInfo; }
            set
            {
                ClientWrapper._QRcodeRequestInfo = value;
                if (ClientWrapper.qrCodeRequestInfoChanged != null)
                    ClientWrapper.qrCodeRequestInfoChanged();
            }
        }
        /// <summary>
        /// RequestId of the last accepted bindverify message, echoed in the reply by
        /// ResponseQRRequest.
        /// </summary>
        public static string QrequestId = string.Empty;
        /// <summary>
        /// One-shot gate: Reced handles a bindverify message only while this is true and clears it
        /// at once, so it must be set again before each expected request.
        /// </summary>
        public static bool IsAcceptQRRequest = false;
        /// <summary>
        /// Runs before any other member is touched, so setting Devstate here raises no event,
        /// because no handler can have been added yet. ProductKey and DeviceSn are fixed here for
        /// the life of the process.
        /// </summary>
        static ClientWrapper()
        {
            ClientWrapper.uploadInterval = LinkProfile.UpdateInterval;
            ClientWrapper.DeviceSn = ALVENEXHost.SerialNumber;
            ClientWrapper.Devstate = DevState.DisConnect;
            ClientWrapper.ProductKey = GetProductKey();
                   
        }
        /// <summary>
        /// Picks one of four keys from the controller type and ElectricEnable; every branch
        /// overwrites the initial value. For example, a HighTemperatureDryBlock with ElectricEnable
        /// false gives "T05f", and any other type with it true gives "T05c".
        /// </summary>
        public static string GetProductKey()
        {
            string _ProductKey = "T05c";
            if (ALVENEX.Module.Controller.Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                if (ALVENEXHost.ElectricEnable == true)
                {
                    _ProductKey = "T05d";
                }
                else
                {
                    _ProductKey = "T05f";
                }
            }
            else
            {
                if (ALVENEXHost.ElectricEnable == true)
                {
                    _ProductKey = "T05c";
                }
                else
                {
                    _ProductKey = "T05e";
                }
            }
            return _ProductKey;
        }
        /// <summary>
        /// 正常启用
        /// </summary>
        public static void Enable()
        {
            // Resets the retry count and raises Connecting before any network work, then creates
            // the client, both threads and all event hookups.
            ClientWrapper.falierCount = 0;//重连失败次数
            ClientWrapper.Devstate = DevState.Connecting;
            // Under MQTT the broker publishes this last-will message, the serial number on
            // PUBTopic_LW, if the link drops without a clean disconnect. Because it is retained,
            // later subscribers also receive it.
            LWT will = new LWT()
            {
                Flag = true,
                IsRetained = true,
                Topic = string.Format(DevTopics.PUBTopic_LW, ProductKey, DeviceSn),
                Message = DeviceSn,
                QosLevel = uPLibrary.Networking.M2Mqtt.Messages.MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE
            };

            // CleanSession true asks the broker to keep no session between connections.
            // KeepAlivePeriod is cast to ushort because MQTT carries it as 16-bit seconds, so
            // values above 65535 wrap.
            MqttBorkerOptions mqttOption = new MqttBorkerOptions()
            {
                Will = will,
                HostName = LinkProfile.ServerIP,
                Port = LinkProfile.ServerPort,
                Username = LinkProfile.UserName,
                Password = LinkProfile.Password,
                KeepAlivePeriod = (ushort)LinkProfile.KeepAlivePeriod,
                CleanSession = true
            };
            ClientWrapper.Client = new SelreFen.MqttR.Client.MqttR(mqttOption, ProductKey, DeviceSn);
            // The profile value is in seconds; for example, 5 becomes 5000 ms.
            ClientWrapper.Client.TimeoutOnRequesting = LinkProfile.TimeoutOnRequesting * 1000;
            // Reconnection is driven here instead, by ConnectBreak starting a new Connecting
            // thread.
            ClientWrapper.Client.AutoReconnect = false;

            // Hooked before connecting so that messages arriving right after the connect reach
            // Reced.
            ClientWrapper.Client.MqttRReceviedEvent += new SelreFen.MqttR.Client.MqttR.MqttRReceviedHandler(ClientWrapper.Reced);
            // Cleared so the new connect thread does not exit at its first check after an earlier
            // DisposeConnectThread.
            ClientWrapper.isNeedDisConnect = false;
            ClientWrapper.ConnectThread = new Thread(new ThreadStart(ClientWrapper.Connecting))
            {
                IsBackground = true
            };
            ClientWrapper.ConnectThread.Start();
            //准备两个线程，一个完成连接请求，一个完成周期上传数据
            ClientWrapper.isDisposeUpLoadThread = false;
            // Blocks on _uploadManualResetEvent until Connecting reports the device online.
            ClientWrapper.UploadThread = new Thread(TimingUpLoad)
            {
                //实时数据上传线程
                IsBackground = true
            };
            ClientWrapper.UploadThread.Start();
            // Controller changes publish live data immediately, in addition to the periodic
            // uploads.
            ClientWrapper.RegUpdateLivedataEvents();
        }

        /// <summary>
        /// 完成连接并提交设备信息，注册成功后上传周期实时数据
        /// </summary>
        private static void Connecting()
        {
            // Runs on ConnectThread in two phases: connect with retries, then register and go
            // online. It returns once online, when isNeedDisConnect is seen, or when the link is
            // lost during registration; only ConnectBreak starts another one.
            if (ClientWrapper.Client != null)
            {
                #region 网络连接与失败处理
                while (!ClientWrapper.Client.IsConnected)//断线重连
                {
                    if (isNeedDisConnect)
                    {
                        return;
                    }
                    try
                    {
                        byte connectCode = ClientWrapper.Client.Connect();
                        // Zero is the MQTT connect return code for accepted; any other code is
                        // logged and retried.
                        if (connectCode == 0)
                        {
                            falierCount = 0;
                            ClientWrapper._client = new LinkClient(ClientWrapper.Client);
                            // Hooked only after a successful connect, and ConnectBreak unhooks it,
                            // so each live connection has one handler.
                            ClientWrapper.Client.MqttRConnectionClosedEvent += new SelreFen.MqttR.Client.MqttR.MqttRConnectionClosedHandler(ClientWrapper.ConnectBreak);
                            ClientWrapper.Devstate = DevState.ConnectedNotOnline;
                            break;
                        }
                        else
                        {
                            if (LinkProfile.LogEnable)
                                LogHelper.WriteInfo(typeof(ClientWrapper), $"Connection  Failed!!!!Connection ReturnValue is {connectCode}!!! ServerName :{LinkProfile.ServerIP}  ServerPort:{LinkProfile.ServerPort}");
                        }

                    }
                    catch (Exception ex)
                    {
                        //断线重试
                        if(LinkProfile.LogEnable)
                        LogHelper.WriteInfo(typeof(ClientWrapper), $"Connection Failed With Exception!!!!!!!! {ex.ToString()}");
                    }
                    // Failures 1 to 9 each wait 30 s. From the tenth failure on, each retry waits
                    // 300 s plus 30 s, until a connect succeeds and resets the count.
                    falierCount++;//重连失败处理
                    if (falierCount >= 10)//失败10次后，每次额外等待5分钟
                    {
                        Thread.Sleep(300000);
                    }
                    Thread.Sleep(30 * 1000);//30s重连
                }
                #endregion
                while (ClientWrapper.Client.IsConnected)
                {
                    #region 注册设备
                    try
                    {
                        if (isNeedDisConnect)
                        {
                            return;
                        }
                        bool registIsOn = ClientWrapper.Registe();
                        // After a successful registration, Online is retried every 2 s while the
                        // link stays up. A failed registration waits 2 s and registers again.
                        while (registIsOn && ClientWrapper.Client.IsConnected)
                        {
                            if (ClientWrapper.Online())
                            {
                                ClientWrapper.Devstate = DevState.ConnectedAndOnline;
                                // Refresh fetches the binding info first; then the upload gate
                                // opens and the first periodic upload follows at once.
                                ClientWrapper.Refresh();
                                ClientWrapper._uploadManualResetEvent.Set();
                                //启动定时上传实时数据线程；
                                return;//退出Connecting
                            }
                            Thread.Sleep(2000);
                        }
                        Thread.Sleep(2000);
                    }
                    catch (Exception ex)
                    {
                        if (LinkProfile.LogEnable)
                            LogHelper.WriteInfo(typeof(ClientWrapper), $"Online Error In Connecting !!!!!!!! {ex.ToString()}");
                        Thread.Sleep(2000);
                    }
                    #endregion
                }
            }


        }

        /// <summary>
        /// 设备注册
        /// </summary>
        private static bool Registe()
        {
            // Sends a Register request and waits for its reply. Success needs TryInvoke to return
            // true, a non-null result and Code SUCCESS, and it clears IsResetRelation.
            string topic = string.Format(DevTopics.Register, ProductKey, DeviceSn);
            SelreFen.MqttR.Client.MQResult result;
            bool isOn = ClientWrapper.Client.TryInvoke(topic, string.Empty, out result);
            if (isOn && result != null && result.Code == SelreFen.MqttR.Client.MQResultCode.SUCCESS)
            { LinkProfile.IsResetRelation = false; return true; }
            else
            {
                if (LinkProfile.LogEnable)
                {
                    LogHelper.WriteInfo(typeof(ClientWrapper), $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}:DeviceRegiste  Failed!!!!isOn={isOn.ToString()}  ");
                    if (result != null)
                        LogHelper.WriteInfo(typeof(ClientWrapper), $"ResponseCode= {result.Code } ");
                }
                return false;
            }
        }

        /// <summary>
        /// 设备上线
        /// </summary>
        private static bool Online()
        {
            // Same request-reply pattern as Registe, on the Online topic with the serial number as
            // payload.
            string topic = string.Format(DevTopics.Online, ProductKey, DeviceSn);
            SelreFen.MqttR.Client.MQResult result;
            if (ClientWrapper.Client.TryInvoke(topic, DeviceSn, out result) && result != null && result.Code == SelreFen.MqttR.Client.MQResultCode.SUCCESS)
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(ClientWrapper), $"DeviceOnline Completed!!!!");
                return true;
            }
            else
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(ClientWrapper), $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}:DeviceOnline  Failed!!!!");
                return false;
            }
        }

        /// <summary>
        /// 定时上传
        /// </summary>
        private static void TimingUpLoad()
        {
            // Loops for the life of the process, blocked in WaitOne whenever the gate is reset.
            // While online it publishes, then sleeps uploadInterval one-second steps, so an
            // interval of 10 gives a period of about 10 s plus publish time. An interval of 0 or
            // less gives no pause at all.
            while (true)
            {
                ClientWrapper._uploadManualResetEvent.WaitOne();
                if (ClientWrapper.Devstate == DevState.ConnectedAndOnline)
                {
                    try
                    {
                        ld.InitialData();
                        byte[] ldBytes = new ProtobufSerializer().Serialize(ld);
                        ClientWrapper.Client.Publish(string.Format(DevTopics.LiveData, ProductKey, DeviceSn), ldBytes);
                    }
                    catch (Exception Ext)
                    {
                        LogHelper.WriteInfo(typeof(ClientWrapper), $"   Livedata  Failed!!!!   {Ext.Message}!!! ");
                    }
                    for (int i = 0; i < ClientWrapper.uploadInterval; i++)
                    {
                        Thread.Sleep(1000);
                    }
                    
                }
                else
                {
                    // Reached when the gate is open but the state is not online; the thread then
                    // polls once a second and leaves only when isDisposeUpLoadThread is set.
                    if (isDisposeUpLoadThread)
                    {
                        return;
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        #region 消息回调 主动
        private static void RegUpdateLivedataEvents()
        {
            // Removing before adding keeps exactly one subscription per event even if Enable runs
            // again, because removing an absent handler does nothing in C#.
            ALVENEX.Module.Controller.Controller.Entity.OnTargetValueChanged -= Entity_OnTargetValueChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnTargetValueChanged += Entity_OnTargetValueChanged;

            ALVENEX.Module.Controller.Controller.Entity.OnControllingStatusChanged -= Entity_OnControllingStatusChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnControllingStatusChanged += Entity_OnControllingStatusChanged;

            ALVENEX.Module.Controller.Controller.Entity.OnReferenceChanged -= Entity_OnReferenceChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnReferenceChanged += Entity_OnReferenceChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnSetpointLimitsChanged -= Entity_OnSetpointLimitsChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnSetpointLimitsChanged += Entity_OnSetpointLimitsChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVStabledChanged -= Entity_OnPVStabledChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVStabledChanged += Entity_OnPVStabledChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVUnitChanged -= Entity_OnPVUnitChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVUnitChanged += Entity_OnPVUnitChanged;
            ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged -= Entity_OnlineStatusChanged;
            ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged += Entity_OnlineStatusChanged;
            
        }
        /// <summary>
        /// These handlers ignore their arguments and run TriggerLivedata on the thread that raised
        /// the controller event.
        /// </summary>
        private static void Entity_OnlineStatusChanged(ExternalReferenceChannel sender, bool isOnline)
        {
            TriggerLivedata();
        }

        private static void Entity_OnPVUnitChanged(ALVENEX.Core.Module.IChannel ch, SelreFen.Application.Core.Unit unit)
        {
            TriggerLivedata();
        }

        private static void Entity_OnPVStabledChanged(ALVENEX.Core.Module.IChannel ch, bool bStabled)
        {
            TriggerLivedata();
        }

        private static void Entity_OnSetpointLimitsChanged(ALVENEX.Module.Controller.Controller sender, ALVENEX.Module.Controller.SetpointLimits setpointLimits)
        {
            TriggerLivedata();
        }

        private static void Entity_OnReferenceChanged(ALVENEX.Module.Controller.Controller sender, ALVENEX.Core.Module.TemperatureReference refType)
        {
            TriggerLivedata();
        }

        private static void Entity_OnControllingStatusChanged(ALVENEX.Module.Controller.Controller sender, ControlStatus status)
        {
            TriggerLivedata();
        }

        private static void Entity_OnTargetValueChanged(ALVENEX.Core.Module.IChannel ch, double target)
        {
            TriggerLivedata();
        }
        private static void UnregUpdateLivedataEvents()
        {
            ALVENEX.Module.Controller.Controller.Entity.OnTargetValueChanged -= Entity_OnTargetValueChanged;

            ALVENEX.Module.Controller.Controller.Entity.OnControllingStatusChanged -= Entity_OnControllingStatusChanged;

            ALVENEX.Module.Controller.Controller.Entity.OnReferenceChanged -= Entity_OnReferenceChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnSetpointLimitsChanged -= Entity_OnSetpointLimitsChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVStabledChanged -= Entity_OnPVStabledChanged;
            ALVENEX.Module.Controller.Controller.Entity.OnPVUnitChanged -= Entity_OnPVUnitChanged;
            ALVENEX.Module.Controller.ExternalReferenceChannel.Entity.OnlineStatusChanged -= Entity_OnlineStatusChanged;
        }
        /// <summary>
        /// Publishes one live data message outside the periodic schedule, and only while online.
        /// Errors are logged and swallowed, so they never reach the code that raised the controller
        /// event.
        /// </summary>
        private static void TriggerLivedata()
        {
            try
            {
                if (Devstate == DevState.ConnectedAndOnline)
                {
                    ld.InitialData();
                    byte[] ldBytes = new ProtobufSerializer().Serialize(ld);
                    ClientWrapper.Client.Publish(string.Format(DevTopics.LiveData, ProductKey, DeviceSn), ldBytes);
                }
            }
            catch (Exception Ext)
            {
                LogHelper.WriteInfo(typeof(ClientWrapper), $"   Livedata  Failed!!!!   {Ext.Message}!!! ");
            }

        }
        #endregion

        /// <summary>
        /// 连接中断后，重新启动连接线程
        /// </summary>
        private static void ConnectBreak(object sender, EventArgs e)
        {

            // Runs when the client reports the link closed, and the order matters. The state drops
            // to DisConnect, then this handler is unhooked so the next successful connect adds
            // just one. Next the old connect thread is stopped and the upload gate is reset.
            // isNeedDisConnect is cleared only after the stop and before the new thread starts;
            // otherwise that thread would return at once.
            if (LinkProfile.LogEnable)
                LogHelper.WriteInfo(typeof(ClientWrapper), $"Mqtt Connection  Broken!!!!     Stop  Upload！！！");
            ClientWrapper.Devstate = DevState.DisConnect;
            // A new delegate instance still removes the earlier one, since delegates compare equal
            // by target and method.
            ClientWrapper.Client.MqttRConnectionClosedEvent -= new SelreFen.MqttR.Client.MqttR.MqttRConnectionClosedHandler(ClientWrapper.ConnectBreak);
            ClientWrapper.DisposeConnectThread();
            ClientWrapper._uploadManualResetEvent.Reset();
            Thread.Sleep(10);
            ClientWrapper.isNeedDisConnect = false;
            ClientWrapper.ConnectThread = new Thread(new ThreadStart(ClientWrapper.Connecting))
            {
                IsBackground = true
            };
            ClientWrapper.ConnectThread.Start();
        }

        /// <summary>
        /// 收到消息，回调。 相应设置参数并发回消息；设置参数成功OK 否则 ERROR
        /// </summary>
        private static void Reced(object sender, uPLibrary.Networking.M2Mqtt.Messages.MqttMsgPublishEventArgs e)
        {
            // Each message is handled on its own background thread so the client's receive path is
            // not held up. Topics are matched by substring in the order cmds, bindverify,
            // status_reply, unbind_reply, and the first match wins; other topics are ignored.
            new Thread(delegate ()
            {
                Thread.CurrentThread.IsBackground = true;
                
                try
                {
                    if (e.Topic.Contains("cmds"))
                    {
                        // The request content goes to the SCPI command buffer as UTF-8, together
                        // with a LinkClient whose topic carries this request's RequestId for the
                        // reply.
                        SelreFen.MqttR.Client.MQRequest mqRequest = new ProtobufSerializer().Deserialize<SelreFen.MqttR.Client.MQRequest>(e.Message);
                        LinkClient replyClient = new LinkClient(ClientWrapper.Client);
                        replyClient.topic = string.Format(DevTopics.Cmds_reply, ClientWrapper.ProductKey, ClientWrapper.DeviceSn, mqRequest.RequestId);
                        ScpiListener.Entity.WriteToCommandBuffer(Encoding.UTF8.GetBytes(mqRequest.Content), replyClient);
                    }
                    else if (e.Topic.Contains("bindverify"))
                    {
                        if (!IsAcceptQRRequest)
                            return;
                        // Cleared before parsing, so even a malformed request uses up the
                        // acceptance and leaves QRcodeRequestInfo null.
                        IsAcceptQRRequest = false;
                        try
                        {
                            MQRequest mq = new ProtobufSerializer().Deserialize<SelreFen.MqttR.Client.MQRequest>(e.Message);
                            ClientWrapper.QRcodeRequestInfo = mq.BindVerifyInfo;
                            ClientWrapper.QrequestId = mq.RequestId; 
                        }
                        catch {
                            ClientWrapper.QRcodeRequestInfo = null;
                        }
                    }
                    else if (e.Topic.Contains("status_reply"))
                    {
                        try
                        {
                            // A null binding or OrgName is replaced by a record with an empty
                            // OrgName, keeping CompanyName equal to it. If parsing fails, Refresh
                            // asks for the status again. Listeners are notified either way.
                            MQResult result = new ProtobufSerializer().Deserialize<SelreFen.MqttR.Client.MQResult>(e.Message);
                            ClientWrapper.devBindingInfo = result.DeviceBindingInfo;
                            if (ClientWrapper.devBindingInfo != null && ClientWrapper.devBindingInfo.OrgName != null)
                            {
                                LinkProfile.CompanyName = ClientWrapper.devBindingInfo.OrgName;
                            }
                            else
                            {
                                ClientWrapper.devBindingInfo = new DeviceBindingInfo();
                                ClientWrapper.devBindingInfo.OrgName = string.Empty;
                                LinkProfile.CompanyName = string.Empty;
                            }
                        }
                        catch {ClientWrapper.Refresh(); }
                        if (ClientWrapper.devRelationReflesh != null)
                        {
                            ClientWrapper.devRelationReflesh();
                        }
                    }

                    else if (e.Topic.Contains("unbind_reply"))
                    {
                        // Clears the binding locally and drops the pending reset flag.
                        ClientWrapper.devBindingInfo = null;
                        LinkProfile.CompanyName = "";
                        LinkProfile.IsResetRelation = false;
                        if (ClientWrapper.devRelationReflesh != null)
                        {
                            ClientWrapper.devRelationReflesh();
                        }
                    }
                }
                catch (Exception Ext)
                {
                    if (LinkProfile.LogEnable)
                    {
                        LogHelper.WriteInfo(typeof(ClientWrapper), $"Recevied  Error  {Ext.Message}！！！");
                    }
                }
            }).Start();

        }   

        public static bool SetUploadInterval(int intervale)
        {
            return true;
        }

        public static bool Refresh()
        {
            // Acts only when a client exists and the device is online; otherwise it returns false
            // and changes nothing. On SUCCESS the binding comes from the reply, and ResetBindInfo
            // normalizes it.
            if (ClientWrapper.Client != null && ClientWrapper.Devstate == DevState.ConnectedAndOnline)
            {
                string topic = string.Format(DevTopics.Status, ProductKey, DeviceSn);
                SelreFen.MqttR.Client.MQResult result;
                if (ClientWrapper.Client.TryInvoke(topic, DeviceSn, out result) && result.Code == SelreFen.MqttR.Client.MQResultCode.SUCCESS)
                {
                    devBindingInfo = result.DeviceBindingInfo;
                    ResetBindInfo();
                    LinkProfile.IsResetRelation = false;
                    if (ClientWrapper.devRelationReflesh != null)
                    {
                        ClientWrapper.devRelationReflesh();
                    }
                    return true;
                }
                else { return false; }
            }
            else { return false; }
        }

        public static bool DeleRelation()
        {
            // When online, it asks the server to unbind and clears the binding only on SUCCESS,
            // leaving it untouched on failure.
            if (ClientWrapper.Client != null && ClientWrapper.Devstate == DevState.ConnectedAndOnline)
            {
                string topic = string.Format(DevTopics.Unbind,ProductKey, DeviceSn);
                SelreFen.MqttR.Client.MQResult result;
                if (ClientWrapper.Client.TryInvoke(topic, DeviceSn, out result) && result.Code == SelreFen.MqttR.Client.MQResultCode.SUCCESS)
                {
                    devBindingInfo = null;
                    LinkProfile.CompanyName = "";
                    LinkProfile.IsResetRelation = false;
                    if (ClientWrapper.devRelationReflesh != null)
                    {
                        ClientWrapper.devRelationReflesh();
                    }
                    return true;
                }
                else { return false; }
            }
            else
            {
                // When offline, the binding is cleared locally without any request and
                // IsResetRelation is set. Only this path sets it true; a successful Registe,
                // Refresh or unbind reply clears it.
                devBindingInfo = null;
                LinkProfile.CompanyName = "";
                LinkProfile.IsResetRelation = true;
                if (ClientWrapper.devRelationReflesh != null)
                {
                    ClientWrapper.devRelationReflesh();
                }
                return true;
            }
        }
        static void ResetBindInfo()
        {
            // Afterwards devBindingInfo is never null, and CompanyName equals its OrgName, which
            // is empty when the server sent none.
            if (devBindingInfo != null && devBindingInfo.OrgName != null)
            {
                LinkProfile.CompanyName = devBindingInfo.OrgName;
            }
            else
            {
                if (devBindingInfo == null)
                    devBindingInfo = new DeviceBindingInfo();
                devBindingInfo.OrgName = string.Empty;
                LinkProfile.CompanyName = string.Empty;
            }
        }

        #region 处理线程，释放所有资源

        /// <summary>
        /// 在关闭时执行
        /// </summary>
        private static void DisposeConnectThread()
        {
            // Sets isNeedDisConnect before Abort, so the thread can also leave at its next check.
            // Any exception is swallowed, so callers never see one.
            try
            {
                if (ClientWrapper.ConnectThread == null)
                {
                    return;
                }
                ClientWrapper.isNeedDisConnect = true;
                ClientWrapper.ConnectThread.Abort();
            }
            catch { }
        }
        private static void DisposeUploadThread()
        {
            // Same pattern for the upload thread, using isDisposeUpLoadThread.
            try
            {
                if (ClientWrapper.UploadThread == null)
                {
                    return;
                }
                ClientWrapper.isDisposeUpLoadThread = true;
                ClientWrapper.UploadThread.Abort();
            }
            catch { }
        }
        #endregion
        #region 远程设置第二扫码场景获取需要的方法
        public static bool ResponseQRRequest(bool isAllow)
        {
            // Replies to the stored bind-verify request with the caller's decision, the stored
            // QrequestId and the requester's UserId. QRcodeRequestInfo and Client must be
            // non-null. Returns whatever TryResponce returns.
            string topic = string.Format(DevTopics.BindVerifyInfo_reply, ProductKey, DeviceSn);

            SelreFen.MqttR.Client.MQResult res = new SelreFen.MqttR.Client.MQResult();
            res.RequestId = ClientWrapper.QrequestId;
            res.verifyReplyInfo = new SelreFen.MqttR.Client.VerifyReplyInfo();
            res.verifyReplyInfo.IsAllowed = isAllow;
            res.verifyReplyInfo.UserId = ClientWrapper.QRcodeRequestInfo.UserId;
            return ClientWrapper.Client.TryResponce(topic, res);
        }

        /// <summary>
        /// 获取二维码
        /// </summary>
        public static System.Drawing.Bitmap GenerateQRcode(string Contents, Color backColor, Color foreColor, bool isShowLogo, Bitmap logo)
        {
            // Renders Contents as a 400 by 400 QR code with a 1-module margin and UTF-8 text
            // without an ECI header. It uses error correction level H, the highest, which leaves
            // room to cover the centre with a logo.
            QRCodeWriter qrwriter = new QRCodeWriter();
            BarcodeWriter bw = new BarcodeWriter();
            bw.Format = ZXing.BarcodeFormat.QR_CODE;
            QrCodeEncodingOptions op = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Height = 400,
                Width = 400,
                ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.H,
                Margin = 1
            };
            ZXing.Rendering.BitmapRenderer br;
            br = new ZXing.Rendering.BitmapRenderer
            {
                Background = backColor,
                Foreground = foreColor
            };
            bw.Renderer = br;
            bw.Options = op;
            Bitmap bitmap = bw.Write(Contents);
            if (isShowLogo)
            {

                // The logo is fitted into a box at most a quarter of each side and stretched to
                // fill it. For example, a 400 by 400 code with a 200 by 150 logo gives a 100 by
                // 100 box at (150, 150), over a background fill from (149, 149) sized 102 by 102.
                // logo must be non-null when isShowLogo is true.
                int width = Math.Min(bitmap.Width / 4, logo.Width);
                int height = Math.Min(bitmap.Height / 4, logo.Height);

                int x = (bitmap.Width - width) / 2;
                int y = (bitmap.Height - height) / 2;

                // The code is copied into a new 32-bit bitmap before the logo is drawn, and that
                // copy is returned.
                Bitmap withLogo = new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                using (Graphics g = Graphics.FromImage(withLogo))
                {
                    g.DrawImage(bitmap, 0, 0);
                }
                using (Graphics g = Graphics.FromImage(withLogo))
                {
                    g.FillRectangle(new SolidBrush(backColor), x - 1, y - 1, width + 2, height + 2);
                    g.DrawImage(logo, new Rectangle(x, y, width, height), new Rectangle(0, 0, logo.Width, logo.Height), GraphicsUnit.Pixel);
                }

                return withLogo;
            }
            return bitmap;
        }
        #endregion
        public static void Disable()
        {
            try
            {
                try
                {
                    // Events and threads are stopped first. ConnectBreak is unhooked before
                    // Disconnect so that closing the link does not start a new connect thread.
                    // Failures here are logged and shutdown carries on.
                    UnregUpdateLivedataEvents();
                    ClientWrapper.DisposeUploadThread();
                    ClientWrapper.DisposeConnectThread();
                    ClientWrapper.Client.MqttRConnectionClosedEvent -= new SelreFen.MqttR.Client.MqttR.MqttRConnectionClosedHandler(ClientWrapper.ConnectBreak);
                }
                catch (Exception Ext)
                {
                    if (LinkProfile.LogEnable)
                        LogHelper.WriteInfo(typeof(ClientWrapper), $"Disposed Thread  Error ！！！{Ext.ToString()} ");
                }
                //当连接状态是在线时，提交下线消息;调用时候 不管什么状态 直接调用 就行  
                if (ClientWrapper.Devstate == DevState.ConnectedAndOnline && ClientWrapper.Client.IsConnected)
                {
                    // Under MQTT a clean disconnect discards the last will, so this retained
                    // offline message is published explicitly, and only when the device was online
                    // and still connected.
                    ClientWrapper.Client.Publish(string.Format(DevTopics.Offline, ProductKey, DeviceSn), Encoding.UTF8.GetBytes(DeviceSn), uPLibrary.Networking.M2Mqtt.Messages.MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, true);
                }
                Thread.Sleep(100);
                // If Disable runs before Enable, Client is null here; the outer catch logs the
                // exception and Devstate stays unchanged.
                if (ClientWrapper.Client.IsConnected)
                {
                    ClientWrapper.Client.Disconnect();
                }
                ClientWrapper.Devstate = DevState.DisConnect;
                Thread.Sleep(20);

                try
                {
                    ClientWrapper.Client.Dispose();
                }
                catch { }
                // Client stays null from here until the next Enable.
                ClientWrapper.Client = null;
            }
            catch (Exception ex)
            {
                if (LinkProfile.LogEnable)
                    LogHelper.WriteInfo(typeof(ClientWrapper), $"Disposed  Error ！！！{ex.ToString()} ");
            }
        }
    }
}
