/*
 * Runs the add-in loaders against this program's Plugin class: it loads it, tries an unknown class
 * name, unloads it, then creates two objects.
 */
#:project ../src/Agilent.Vee.AddIn.Utilities.csproj
using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.ObjectModel;

// This program's own assembly is the add-in file.
string file = typeof(Plugin).Assembly.Location, name = typeof(Plugin).FullName!;
var loader = new AddInLoader();
IVeeExtensibility addIn = loader.LoadAddin(file, name);
Console.WriteLine($"Loaded: {addIn}");
Console.WriteLine($"Missing class: {loader.LoadAddin(file, "NoSuchClass")?.ToString() ?? "null"}");
AddInLoader.UnloadAddin(addIn);
var evo = new EvoLoader();
Console.WriteLine($"Created: {evo.CreateEvo(name, file)}, {evo.CreateEvo(name, file)}");

/// <summary>
/// Implements both host views, so the same class serves both AddInLoader and EvoLoader.
/// </summary>
public class Plugin : IVeeExtensibility, IExtensibleVeeObject { }
