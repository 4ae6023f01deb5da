/*
 * Declares a callback that receives a channel's text as a string.
 */
using System;
using System.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using SDCModule;

namespace ALVENEX.SDCControls.BaseComponent
{
    public delegate void GetChannelTextEventHandler(String channelText);
}
