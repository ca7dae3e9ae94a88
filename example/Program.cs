// Uses each library once, as a caller would, against the stand-ins in stubs/.
using System;
using System.Collections.Generic;
using Dravarex.Fwx.UnifiedSetupStorage;
using DravarexSecurityCommon;
using JalvaVik;
using LanmeRia;
using RalneTra;
using UnbServices;

namespace Example
{
    /// <summary>
    /// Runs each library once, in order, with each object in its own using block, so it is disposed
    /// before the next one is created.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            using (UnifiedSetupStorage store = new UnifiedSetupStorage("ExampleApp"))
            {
                store.WriteSetupInt("Window", "Width", 800);
                // Reads back the value written just above on the same store, before the store is
                // disposed at the end of the block.
                Console.WriteLine("Setup store: Window/Width = {0}", store.GetSetupInt("Window", "Width", 0));
            }

            using (SecurityManager security = new SecurityManager("Node1"))
            {
                // The handler is attached before Publish, so an update published for the same node
                // can reach it while the manager is still undisposed.
                security.OnSecurityChange += args =>
                {
                    foreach (SecurityUpdate update in args.Updates)
                        Console.WriteLine("Security change: {0} {1} access={2}", update.category, update.item, update.access);
                };
                // For Action the item is the action code as text; AppActionConversion maps code 3
                // to AcknowledgeAlarm and ShelveAlarm.
                SecurityServer.Publish("Node1", new List<SecurityUpdate> { new SecurityUpdate(Category.Action, "3", true, DateTime.Now) });
            }

            using (DataConfiguration config = new DataConfiguration("", "DravarexSrvLocal", "DRAVAREXConfigD"))
            {
                DataObject database;
                // The path is passed with its double quotes as part of the string.
                Console.WriteLine("Add database: {0}", config.AddDBConnection("Plant", "\"/data/plant.mdb\"", out database).Message);
                List<ExtendedDataObject> notes = new List<ExtendedDataObject>();
                foreach (string name in new[] { "Shift log", "Maintenance" })
                {
                    ExtendedDataObject note = new ExtendedDataObject();
                    note.Key.TableName = "Notes";
                    note.Name = name;
                    note.SetAttribute("Text", name + " text");
                    notes.Add(note);
                }
                List<OperationResult> errors;
                // Insert uses the database set by AddDBConnection above. The next line reads
                // errors[0] and errors[1], so it throws unless errors holds at least two entries.
                config.Insert(database.Key, notes, out errors);
                Console.WriteLine("Insert: {0}, {1}", errors[0].Message, errors[1].Message);
                // notes is reassigned through the out parameter, so the list indexed below is the
                // one this call returns, not the one built above.
                config.ReadAllFromTable(database.Key.Key, "Notes", out notes);
                foreach (ExtendedDataObject note in notes)
                    Console.WriteLine("Read: {0}", note);
                // Needs at least one row read back, and reads errors[0] afterwards.
                config.Delete(new List<DataKey> { notes[0].Key }, out errors);
                Console.WriteLine("Delete {0}: {1}", notes[0].Name, errors[0].Message);
            }

            using (DravarexServiceManager manager = new DravarexServiceManager("", "DRAVAREXConfigD"))
            {
                Console.WriteLine("Stop service: {0}", manager.Stop().Message);
                Console.WriteLine("Start service: {0}", manager.Start().Message);
            }

            using (ExpressionEditor editor = new ExpressionEditor())
            {
                editor.Expression = "{Tank1.Level} * 2 > 10";
                Console.WriteLine("Expression '{0}': {1}", editor.Expression, editor.TestExpressionSyntax());
                // The second text opens a parenthesis it never closes, and it is passed as an
                // argument rather than set on Expression.
                Console.WriteLine("Expression '{0}': {1}", "({Tank1.Level} * 2", editor.TestExpressionSyntax("({Tank1.Level} * 2"));
            }

            // The item is added for Node1 before the browser for Node1 is created and shown.
            UniversalBrowser.AddItem("Node1", UnbBrowserCategories.OPC_AE, UniversalBrowser.AlarmAreas, "Plant/Area1");
            using (UnbBrowser browser = new UnbBrowser("Node1"))
            {
                string area = string.Empty;
                // area starts empty and is passed by ref; it is printed only when the call returns
                // true.
                if (browser.ShowAlarmAreasBrowser(IntPtr.Zero, "Node1", ref area))
                    Console.WriteLine("Picked alarm area: {0}", area);
            }
        }
    }
}
