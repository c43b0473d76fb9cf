using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FeatureAmpDim;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Xunit;

public class AmpDimDataHandlerTests
{
    /// <summary>
    /// Every driver that Start creates within one test writes to this log, so its text covers the
    /// whole test; xUnit makes a new class instance for each test, so the log starts empty.
    /// </summary>
    private readonly StringWriter _log = new StringWriter();
    /// <summary>
    /// Collects the ErrorMessage texts of every handler that Start has wired within the test.
    /// </summary>
    private readonly List<string> _errors = new List<string>();
    /// <summary>
    /// Address 5 appears as "node 5" in each logged line.
    /// </summary>
    private readonly NetworkNode _node = new NetworkNode(5);
    /// <summary>
    /// Replaced on each call to Start; the Gens read test fills the banks through it directly.
    /// </summary>
    private LedDriverStandIn _driver;

    /// <summary>
    /// Uses one node for reading and writing, so a write can be read back, and sets the values on
    /// Model only, leaving TempModel for reads.
    /// </summary>
    private FeatureDataHandlerBase Start(string family, int startVoltage, int stopVoltage, int startLevel, int stopLevel)
    {
        _driver = new LedDriverStandIn(_log);
        FeatureDataHandlerBase handler = AmpDimFeatureFactory.Create(family, _driver);
        handler.ReadNode = _node;
        handler.WriteNode = _node;
        handler.ErrorMessage += (sender, message) => _errors.Add(message);
        AmpDimValuesParameter values = ((AmpDimViewModelData)handler.Model).Values;
        values.StartVoltage.Value = startVoltage;
        values.StopVoltage.Value = stopVoltage;
        values.StartLevel.Value = startLevel;
        values.StopLevel.Value = stopLevel;
        return handler;
    }

    [Theory]
    [InlineData("v91", "Values")]
    [InlineData("gens", "Enabled Values")]
    public void SaveGivesTheItemTablesOfTheModel(string family, string items)
    {
        // With v91 only "Values" is saved, while gens also saves "Enabled" because its model has
        // the enable switch; the keys are sorted before comparing.
        FeatureDataHandlerBase handler = Start(family, 300, 100, 8, 2);

        FeatureData data = ((IFileDataHandler)handler).GetFeatureData(true);

        Assert.Equal(items.Split(' '), data.ItemData.Keys.OrderBy(k => k));
        Assert.Equal(300, data.ItemData["Values"].FeatureData.Rows[0]["StartVoltage"]);
        Assert.Equal(2, data.ItemData["Values"].FeatureData.Rows[0]["StopLevel"]);
        Assert.Empty(_errors);
    }

    [Fact]
    public void SaveOfAnInvalidModelGivesAnErrorAndNoItems()
    {
        // A start level of 120 is above the 0 to 100 range, so saving reports one error that names
        // the feature and yields no items.
        FeatureDataHandlerBase handler = Start("gens", 300, 100, 120, 2);

        FeatureData data = ((IFileDataHandler)handler).GetFeatureData(true);

        Assert.Empty(data.ItemData);
        Assert.Contains("AmpDim", Assert.Single(_errors));
    }

    [Fact]
    public void LoadGivesAValidatedModelWithTheDataOfTheFile()
    {
        // The start level of 2 is below the stop level of 8, and the switch is off, so both show
        // up in the loaded model.
        FeatureDataHandlerBase saved = Start("gens", 300, 100, 2, 8);
        saved.Model.FeatureEnabled = false;
        FeatureData data = ((IFileDataHandler)saved).GetFeatureData(true);
        FeatureDataHandlerBase handler = Start("gens", 400, 200, 9, 1);

        // The loaded model is returned: it equals the saved model, carries the level warning, and
        // leaves handler.Model at its own value of 400.
        AmpDimViewModelData loaded = (AmpDimViewModelData)((IFileDataHandler)handler).SetFeatureData(data, true, true);

        Assert.True(loaded.EqualsViewModelFromDevice(saved.Model, true, true));
        Assert.Equal(ParameterStatus.Warning, loaded.Values.StopLevel.Status);
        Assert.Equal(400, ((AmpDimViewModelData)handler.Model).Values.StartVoltage.Value);
    }

    [Fact]
    public void LoadWithoutValuesGivesAnErrorAndNoModel()
    {
        FeatureDataHandlerBase handler = Start("v91", 300, 100, 8, 2);

        // File data with no items makes loading return null and report one error that names the
        // feature.
        Assert.Null(((IFileDataHandler)handler).SetFeatureData(new FeatureData("AmpDimLed", null, 1), true, true));
        Assert.Contains("AmpDimLed", Assert.Single(_errors));
    }

    [Fact]
    public void V91WritesAndReadsBackTheValues()
    {
        FeatureDataHandlerBase handler = Start("v91", 300, 100, 80, 20);

        // The read fills TempModel, which is then compared with Model.
        handler.WriteConfiguration();
        handler.ReadConfiguration();

        Assert.Empty(_errors);
        Assert.True(handler.Model.EqualsViewModelFromDevice(handler.TempModel, true, true));
    }

    [Fact]
    public void V91LevelOver100GivesAnErrorAndWritesNothing()
    {
        // A value of 101 is above 100; the empty log shows that no memory write or command reached
        // the driver.
        FeatureDataHandlerBase handler = Start("v91", 300, 100, 101, 20);

        handler.WriteConfiguration();

        Assert.Contains("startlevel", Assert.Single(_errors));
        Assert.Equal(string.Empty, _log.ToString());
    }

    [Fact]
    public void GensSendsTheValuesAndTheSwitchAsCommands()
    {
        FeatureDataHandlerBase handler = Start("gens", 300, 100, 8, 2);

        handler.WriteConfiguration();
        handler.WriteEnabled();

        Assert.Empty(_errors);
        // The payload, read as big-endian words, is 0x0014 = 20, 0x0050 = 80, 0x0064 = 100 and
        // 0x012C = 300: ten times the levels 2 and 8, followed by the voltages 100 and 300.
        Assert.Equal(new[] { "node 5: command 33 to bank 52085: 00 14 00 50 00 64 01 2C", "node 5: command 2 to bank 52085: 01 07" },
            _log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void GensReadsTheValuesAndTheSwitchFromMemory()
    {
        FeatureDataHandlerBase handler = Start("gens", 0, 0, 0, 0);
        _driver.UnlockMemoryBank(52083, _node);
        // At address 4 the words are 300, 100, 80 and 20, which the read turns into voltages 300
        // and 100 and levels 8 and 2.
        _driver.WriteMemoryBank(52083, 4, new byte[] { 0x01, 0x2C, 0x00, 0x64, 0x00, 0x50, 0x00, 0x14 }, _node);
        _driver.UnlockMemoryBank(52084, _node);
        // 0xFE sets every bit but bit 0, so the switch reads as off.
        _driver.WriteMemoryBank(52084, 7, new byte[] { 0xFE }, _node);

        handler.ReadEnabled();
        handler.ReadConfiguration();

        AmpDimValuesParameter values = ((AmpDimViewModelData)handler.TempModel).Values;
        Assert.Equal(new[] { 300, 100, 8, 2 },
            new[] { values.StartVoltage.Value, values.StopVoltage.Value, values.StartLevel.Value, values.StopLevel.Value });
        Assert.False(handler.TempModel.FeatureEnabled);
    }

    [Fact]
    public void GensVoltageOutOfItsRangeGivesAnErrorAndSendsNothing()
    {
        // A start voltage of 30 is below the Gens range of 50 to 500, so the error names
        // startVoltage and that range, and nothing is sent.
        FeatureDataHandlerBase handler = Start("gens", 30, 20, 8, 2);

        handler.WriteConfiguration();

        string error = Assert.Single(_errors);
        Assert.Contains("startVoltage", error);
        Assert.Contains("50 - 500", error);
        Assert.Equal(string.Empty, _log.ToString());
    }

    [Fact]
    public void GenxWritesAndReadsBackTheValuesAndTheSwitch()
    {
        FeatureDataHandlerBase handler = Start("genx", 300, 100, 8, 2);
        // The switch is set off so that the round trip shows it, not just the default.
        handler.Model.FeatureEnabled = false;

        handler.WriteEnabled();
        handler.WriteConfiguration();
        handler.ReadEnabled();
        handler.ReadConfiguration();

        Assert.Empty(_errors);
        Assert.True(handler.Model.EqualsViewModelFromDevice(handler.TempModel, true, true));
    }

    [Fact]
    public void UnknownFamilyIsRefused()
    {
        // "v90" matches none of the factory's families, so Create throws.
        Assert.Throws<ArgumentException>(() => AmpDimFeatureFactory.Create("v90", new LedDriverStandIn(_log)));
    }
}
