using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes from an empty engine, as a player would type it.</summary>
static class Play
{
    internal static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Game.Run(line);
    }

    internal static GameObject Find(string name) { return GameObject.Find(name); }

    internal static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    internal static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>Map01's starting grid turned a quarter, so that each car shows whether it takes its slot's rotation.</summary>
    static void TurnGrid()
    {
        System.Action map = Engine.scenes["Map01"];
        Engine.scenes["Map01"] = () => { map(); Find("StarterPosition").transform.rotation = Quaternion.Euler(0, 90, 0); };
    }

    /// <summary>From "MenuGame" into a solo race on Map01 with the metal car.</summary>
    internal static Cars Solo()
    {
        Game.Start(1);
        TurnGrid();
        Do("click MenuGameScript LoadSoloScene", "wait 0.05", "click BehaviorSolo MapMenu", "wait 0.05", "click ChoiceMap StartRace", "wait 0.05");
        return Get<Cars>("metalcar(Clone)");
    }

    /// <summary>From "MenuGame" through the online car menu into a new room's waiting room.</summary>
    internal static void Online()
    {
        Game.Start(1);
        TurnGrid();
        Do("click MenuGameScript LoadMultiScene", "wait 0.05", "click NetworkSettings JoinRoom", "wait 0.05");
    }

    internal static Cars[] Computers() { return GameObject.FindGameObjectsWithTag("Car").Select(c => c.GetComponent<Cars>()).Where(c => c.IsIa).ToArray(); }
}
