/*
 * Gives each measurement channel setup a fixed integer code. The RTD code in this document picks
 * the _1 member of a pair for group CHA and the _2 member for any other group, while PRTChannel
 * always reports REF_R400_4W.
 */
using System;
using SelreFen.Application.Core;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;

namespace ALVENEX.Module.Electric
{
    public enum ElectricalChannelCode : int
    {
        mA_1 = 0,
        mA_2 = 1,
        mV_1 = 2,
        mV_2 = 3,
        RCold_1 = 4,
        RCold_2 = 5,
        R400_2W_1 = 6,
        R400_2W_2 = 7,
        R400_3W_1 = 8,
        R400_3W_2 = 9,
        R400_4W_1 = 10,
        R400_4W_2 = 11,
        R4k_2W_1 = 12,
        R4k_2W_2 = 13,
        R4k_3W_1 = 14,
        R4k_3W_2 = 15,
        R4k_4W_1 = 16,
        R4k_4W_2 = 17,
        REF_R400_4W = 18,
        Switch_1 = 19,
        Switch_2 = 20,
        HART_1 = 21,
        HART_2 = 22,
        V12_1 = 23,
        V12_2 = 24,
        V30_1 = 25,
        V30_2 = 26,
        Switch_NPN_1 = 27,
        Switch_NPN_2 = 28,
        Switch_PNP_1 = 29,
        Switch_PNP_2 = 30,
        Switch_V_1 = 31,
        Switch_V_2 = 32,
        mV_1_Meterage = 33,
        mV_2_Meterage = 34,
        /// <summary>
        /// None is 65535 (UInt16.MaxValue), far past the highest real code of 34, so it can never
        /// match a configured channel.
        /// </summary>
        None = UInt16.MaxValue
    }
}
