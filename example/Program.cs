/*
 * Starts the host with the plug-in loaded, steps three more frames, prints how many errors and
 * warnings were logged, then lists each scene prefab named RWc_: items with name and trader value,
 * pieces with name and resolved build cost.
 */
using System;
using System.Linq;
using BepInEx.Logging;
using PelnoVik;
using PelnoVik.Example;
using UnityEngine;

Console.WriteLine($"Loading [{PelnoVikPlugin.PluginName} {PelnoVikPlugin.PluginVersion}]");
using ValheimHost host = ValheimHost.Start();
host.Step(3);
Console.WriteLine($"{PelnoVikPlugin.PluginName} started: {host.Log.Count(entry => entry.Level == LogLevel.Error)} errors, " +
                  $"{host.Log.Count(entry => entry.Level == LogLevel.Warning)} warnings logged.");
Console.WriteLine("Its prefabs in the world:");
foreach (GameObject prefab in host.Scene.m_prefabs.Where(prefab => prefab.name.StartsWith("RWc_")))
{
    ItemDrop item = prefab.GetComponent<ItemDrop>();
    Piece piece = prefab.GetComponent<Piece>();
    // A prefab without an ItemDrop is taken to have a Piece.
    Console.WriteLine(item != null
        ? $"  item  {prefab.name,-12} {item.m_itemData.m_shared.m_name}, worth {item.m_itemData.m_shared.m_value} to a trader"
        : $"  piece {prefab.name,-12} {piece.m_name} costs " +
          string.Join(", ", piece.m_resources.Select(resource => resource.m_amount + " " + resource.m_resItem.name)));
}
