/*
 * Checks how AmpDimViewModel sets warning and error statuses as values change, how Correct
 * normalizes voltages and levels, and how Clone and EqualsViewModelFromDevice tell models apart.
 */
using FeatureAmpDim;
using FeatureGenerics.ViewModel;
using Xunit;

public class AmpDimViewModelTests
{
    private static AmpDimViewModel NewModel(int startVoltage, int stopVoltage, int startLevel, int stopLevel)
    {
        // Each value is set one at a time, so the model is validated on every intermediate state
        // as well.
        AmpDimViewModel model = new AmpDimViewModel("AmpDim", "Amplitude Dimming");
        model.Values.StartVoltage.Value = startVoltage;
        model.Values.StopVoltage.Value = stopVoltage;
        model.Values.StartLevel.Value = startLevel;
        model.Values.StopLevel.Value = stopLevel;
        return model;
    }

    [Fact]
    public void SettingValuesWarnsWhenStopIsNotBelowStart()
    {
        // Equal voltages warn on both voltages, while a start level below the stop level warns on
        // both levels, yet warnings leave the model valid.
        AmpDimViewModel model = NewModel(300, 300, 2, 8);
        int changes = 0;
        model.ViewModelChanged += (sender, e) => changes++;

        Assert.True(model.IsValid);
        Assert.Equal(ParameterStatus.Warning, model.Values.StartVoltage.Status);
        Assert.Equal(ParameterStatus.Warning, model.Values.StopVoltage.Status);
        Assert.Equal(FeatureAmpDimStrings.AmpDimValidator_StopVoltageIsLargerThenStartVoltage, model.Values.StartVoltage.StatusMessage);
        Assert.Equal(ParameterStatus.Warning, model.Values.StartLevel.Status);
        Assert.Equal(ParameterStatus.Warning, model.Values.StopLevel.Status);
        Assert.Equal(FeatureAmpDimStrings.AmpDimValidator_InvalidStopLevel, model.Values.StopLevel.StatusMessage);

        model.Values.StopVoltage.Value = 299;
        // A stop level equal to the start level is accepted, unlike equal voltages; each of the
        // two changes raises ViewModelChanged once.
        model.Values.StopLevel.Value = 2;

        Assert.Equal(2, changes);
        Assert.Equal(ParameterStatus.OK, model.Values.StopVoltage.Status);
        Assert.Equal(ParameterStatus.OK, model.Values.StartLevel.Status);
    }

    [Fact]
    public void ValueOutOfRangeMakesModelInvalidUntilItIsBack()
    {
        AmpDimViewModel model = NewModel(300, 100, 8, 2);

        model.Values.StartLevel.Value = 120;
        // Each level is above 100, so each gets an Error status, which carries up to the Values
        // group together with both values in its message.
        model.Values.StopLevel.Value = 101;

        Assert.False(model.IsValid);
        Assert.Equal(ParameterStatus.Error, model.Values.StartLevel.Status);
        Assert.Equal(ParameterStatus.Error, model.Values.Status);
        Assert.Contains("120", model.Values.StatusMessage);
        Assert.Contains("101", model.Values.StatusMessage);

        model.Values.StartLevel.Value = 8;
        model.Values.StopLevel.Value = 2;

        Assert.True(model.IsValid);
        Assert.Equal(ParameterStatus.OK, model.Values.Status);
        Assert.Equal(string.Empty, model.Values.StatusMessage);
    }

    [Theory]
    [InlineData(300, 300, 8, 2, 300, 299, 8, 2)]
    [InlineData(0, 0, 8, 2, 1, 0, 8, 2)]
    [InlineData(300, 100, 2, 8, 300, 100, 2, 2)]
    public void CorrectNormalizesVoltagesAndLevels(int startVoltage, int stopVoltage, int startLevel, int stopLevel,
        int expectedStartVoltage, int expectedStopVoltage, int expectedStartLevel, int expectedStopLevel)
    {
        AmpDimViewModel model = NewModel(startVoltage, stopVoltage, startLevel, stopLevel);

        model.Correct();

        Assert.Equal(expectedStartVoltage, model.Values.StartVoltage.Value);
        Assert.Equal(expectedStopVoltage, model.Values.StopVoltage.Value);
        Assert.Equal(expectedStartLevel, model.Values.StartLevel.Value);
        Assert.Equal(expectedStopLevel, model.Values.StopLevel.Value);
        Assert.Equal(ParameterStatus.OK, model.Values.StopVoltage.Status);
        Assert.Equal(ParameterStatus.OK, model.Values.StopLevel.Status);
    }

    [Fact]
    public void CloneHoldsTheValuesAndAChangeTellsItApart()
    {
        AmpDimViewModel model = NewModel(300, 100, 8, 2);
        AmpDimViewModelData clone = (AmpDimViewModelData)model.Clone();

        Assert.Equal(300, clone.Values.StartVoltage.Value);
        Assert.True(model.EqualsViewModelFromDevice(clone, true, true));

        // A switch difference counts only when the first flag is true.
        clone.FeatureEnabled = false;
        Assert.False(model.EqualsViewModelFromDevice(clone, true, true));
        Assert.True(model.EqualsViewModelFromDevice(clone, false, true));

        // MinvaluesDistance is compared as well; it is set back to 1 so that the stop level alone
        // makes the next difference.
        clone.MinvaluesDistance = 2;
        Assert.False(model.EqualsViewModelFromDevice(clone, false, true));

        clone.MinvaluesDistance = 1;
        clone.Values.StopLevel.Value = 3;
        Assert.False(model.EqualsViewModelFromDevice(clone, false, true));
    }
}
