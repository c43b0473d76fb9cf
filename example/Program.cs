/*
 * Picks a driver family from the first argument, builds its AmpDim data handler through the
 * factory, then runs a command loop on standard input until the input ends. Every command works on
 * the handler's shared model. Set and correct change the model, write has the handler send it to
 * node 1, and read fills the handler's temporary model and copies that back. Save and load move
 * the feature data through an XML file. Print shows each value with its status after set, correct,
 * read and load.
 */
using System;
using System.Data;
using System.Linq;
using FeatureAmpDim;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;

/// <summary>
/// Does the configuration tool's part: starts the AmpDim feature for a driver family on the
/// LED driver stand-in and runs each job from a command typed on standard input.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        FeatureDataHandlerBase handler;
        // An ArgumentException from the factory ends the program with exit code 1 and lists the
        // accepted names; with no arguments, FirstOrDefault passes null.
        try
        {
            handler = AmpDimFeatureFactory.Create(args.FirstOrDefault(), new LedDriverStandIn(Console.Out));
        }
        catch (ArgumentException exception)
        {
            Console.WriteLine(exception.Message + " (use v91, gens or genx)");
            return 1;
        }
        // Reads and writes go to the same node object, with address 1.
        handler.ReadNode = handler.WriteNode = new NetworkNode(1);
        // Errors that the handler reports through ErrorMessage are printed, and the loop goes on.
        handler.ErrorMessage += (sender, message) => Console.WriteLine("error: " + message);
        // Both casts throw InvalidCastException if the model or the handler is of another type,
        // and every command below relies on them.
        AmpDimViewModelData model = (AmpDimViewModelData)handler.Model;
        IFileDataHandler fileHandler = (IFileDataHandler)handler;
        Console.WriteLine("used memory banks: " + string.Join(", ", handler.Script.UsedMemoryBanks()));

        string line;
        // ReadLine returns null at end of input, which ends the loop with exit code 0.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator; a blank line gives no words, so
            // FirstOrDefault is null and the help text is shown.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                // The guard needs the command and exactly four numbers, and other counts fall to
                // the help text. Each assignment goes through IntParameter.Value, which raises
                // ValueChanged only when the value differs.
                case "set" when words.Length == 5:
                    model.Values.StartVoltage.Value = int.Parse(words[1]);
                    model.Values.StopVoltage.Value = int.Parse(words[2]);
                    model.Values.StartLevel.Value = int.Parse(words[3]);
                    model.Values.StopLevel.Value = int.Parse(words[4]);
                    Print(model);
                    break;
                case "correct":
                    model.Correct();
                    Print(model);
                    break;
                case "enable" when words.Length == 2:
                    // Any word but the exact text on, such as off or ON, disables the feature.
                    model.FeatureEnabled = words[1] == "on";
                    break;
                case "write":
                    // The enabled state is sent before the configuration.
                    handler.WriteEnabled();
                    handler.WriteConfiguration();
                    break;
                case "read":
                    handler.ReadEnabled();
                    handler.ReadConfiguration();
                    // This compares before the copy, so it reports whether the driver's values
                    // match what the model held. The enabled state counts only when the driver has
                    // an enable switch.
                    Console.WriteLine("driver matches model: " + model.EqualsViewModelFromDevice(handler.TempModel, model.HasEnabled, true));
                    // Copy also takes the statuses held in TempModel; Validate then recomputes
                    // them from the ranges and the validator.
                    model.Copy(handler.TempModel);
                    model.Validate();
                    Print(model);
                    break;
                case "save" when words.Length == 2:
                    DataSet saved = new DataSet("AmpDim");
                    foreach (FeatureItemData item in fileHandler.GetFeatureData(true).ItemData.Values)
                    {
                        saved.Tables.Add(item.FeatureData);
                    }
                    // Writing the schema keeps each column's type for a later load.
                    saved.WriteXml(words[1], XmlWriteMode.WriteSchema);
                    break;
                case "load" when words.Length == 2:
                    DataSet loaded = new DataSet();
                    loaded.ReadXml(words[1]);
                    // The container takes the handler's feature id and the model's extension and
                    // version.
                    FeatureData data = new FeatureData(handler.FeatureId, model.FeatureIdExtension, model.FeatureVersion);
                    foreach (DataTable table in loaded.Tables)
                    {
                        // Each table's name serves as both the item name and its key.
                        data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
                    }
                    FeatureViewModel result = fileHandler.SetFeatureData(data, true, true);
                    // A null result leaves the model unchanged and prints nothing.
                    if (result != null)
                    {
                        model.Copy(result);
                        Print(model);
                    }
                    break;
                default:
                    // Also reached for a known command with the wrong number of words.
                    Console.WriteLine("commands: set <startVoltage> <stopVoltage> <startLevel> <stopLevel>, correct, enable on|off, write, read, save <file>, load <file>");
                    break;
            }
        }
        return 0;
    }

    private static void Print(AmpDimViewModelData model)
    {
        Console.WriteLine("enabled: " + model.FeatureEnabled);
        foreach (var value in new[]
        {
            ("startVoltage", model.Values.StartVoltage), ("stopVoltage", model.Values.StopVoltage),
            ("startLevel", model.Values.StartLevel), ("stopLevel", model.Values.StopLevel)
        })
        {
            Console.WriteLine("{0}: {1} {2} {3}", value.Item1, value.Item2.Value, value.Item2.Status, value.Item2.StatusMessage);
        }
        // IsValid checks only the ranges, so it can be true while a validator has marked a value
        // as an error.
        Console.WriteLine("valid: " + model.IsValid);
    }
}
