/*
 * Tests the switch-test records and their setup screen. `SwitchTestData` turns recorded switch
 * actions into a setpoint error and a deadband per channel, and the tests check these with worked
 * values. Protobuf round trips check how empty lists and setpoints come back after loading. The
 * remaining tests check that `SwitchTestDataManager` works with a fresh database in an empty
 * working directory, and that the channel setup form keeps a saved switch type.
 */
using System;
using System.IO;
using ALVENEX.Apps.SwitchTest;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using Xunit;

namespace ALVENEX.Tests
{
    public class SwitchTestTests
    {
        [Fact]
        public void TwoStrokeResultTakesSetpointErrorFromActuationsAndDeadbandFromPairs()
        {
            // A normally open switch at setpoint 50: closes at 51 and 52 going up, opens at 48 and 47 coming down.
            SwitchTestData data = new SwitchTestData(true, false);
            data.ChaSwitchData.Add(new SwitchActionData(51, SwitchStatus.Closed));
            data.ChaSwitchData.Add(new SwitchActionData(48, SwitchStatus.Open));
            data.ChaSwitchData.Add(new SwitchActionData(52, SwitchStatus.Closed));
            data.ChaSwitchData.Add(new SwitchActionData(47, SwitchStatus.Open));
            // The actuation points are the closing points 51 and 52, whose mean is 51.5. Minus the
            // setpoint 50, that gives 1.5.
            Assert.Equal(1.5f, data.GetChaSetpointError(50, 1));
            // The deadband comes from each close/open pair: 51−48 = 3 and 52−47 = 5, and their
            // mean is 4.
            Assert.Equal(4f, data.GetChaDeadband(1));
        }

        [Fact]
        public void TwoStrokeSetpointErrorOfAnOddCountAveragesTheActuationPoints()
        {
            // Closes at 51 and 52, opens once at 48, on both channels: the mean of the two closing points.
            SwitchTestData data = new SwitchTestData(true, true);
            data.ChaSwitchData.AddRange(new[] { new SwitchActionData(51, SwitchStatus.Closed), new SwitchActionData(48, SwitchStatus.Open), new SwitchActionData(52, SwitchStatus.Closed) });
            data.ChbSwitchData.AddRange(data.ChaSwitchData);
            // With three actions, only the two closing points (51 and 52) count, and the result is
            // again 51.5 − 50 = 1.5. Channel B holds the same actions and must give the same
            // value.
            Assert.Equal(1.5f, data.GetChaSetpointError(50, 1));
            Assert.Equal(1.5f, data.GetChbSetpointError(50, 1));
        }

        [Fact]
        public void EmptyChannelListLoadedBackGivesNoSetpointErrorOrDeadband()
        {
            // The records are stored with protobuf, which writes no empty list: an enabled channel without actions loads as null.
            SwitchTestData data = ProtoBuf.Serializer.DeepClone(new SwitchTestData(true, true));
            Assert.True(float.IsNaN(data.GetChaSetpointError(50, 1)) && float.IsNaN(data.GetChaDeadband(1)));
            Assert.True(float.IsNaN(data.GetChbSetpointError(50, 1)) && float.IsNaN(data.GetChbDeadband(1)));
        }

        [Fact]
        public void SetpointZeroLoadsBackAsZeroAndAnOldRecordWithoutItAsNotRecorded()
        {
            SwitchTestData data = ProtoBuf.Serializer.DeepClone(new SwitchTestData(true, true) { ChaSetpoint = 0, ChbSetpoint = 0 });
            Assert.Equal(0f, data.ChaSetpoint);
            Assert.Equal(0f, data.ChbSetpoint);
            // An empty stream deserializes with no fields set, which stands for a record saved
            // before the setpoint existed. That record must read as NaN, not 0.
            Assert.True(float.IsNaN(ProtoBuf.Serializer.Deserialize<SwitchTestData>(new MemoryStream()).ChaSetpoint));
        }

        [Fact]
        public void DataCallAfterTheStartupCloseOpensTheDatabaseAgain()
        {
            // The class's first use makes the database and closes its connection; the next call opens a new one.
            string cwd = Environment.CurrentDirectory;
            // Each run uses a new, empty temporary directory, so the database is created from
            // scratch there.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "switchtest-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // A freshly created database holds no records.
                Assert.Equal(0, SwitchTestDataManager.GetCount());
                // Closes the connection so the database file is not held open after the test.
                SwitchTestDataManager.ConnectionClose();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void ChannelSetupConfirmedWithoutPickingATypeKeepsTheSavedSwitchType()
        {
            ToolkitTests.EnsureDisplay();
            // The form is built with a PNP switch and no type is picked, so the saved type must
            // come back unchanged.
            using (ChSwitchSetupForm form = new ChSwitchSetupForm(new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch_PNP), true))
            {
                Assert.Equal(SwitchCategory.Switch_PNP, form.ChSwitchType);
            }
        }
    }
}
