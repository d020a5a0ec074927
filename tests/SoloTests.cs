/*
 * Covers the single-player game through scripted input: menu scene changes, car and map choice
 * with wrap-around, the starting grid of computer cars, driving physics, skid marks and lamps, the
 * camera toggle, computer cars following waypoints, checkpoints and laps, ranking, the finish
 * board, weapons, pickups, hazards and the pause menu. Solo and Computers give the player car and
 * the computer cars. Spawn and Hit create hazard prefabs and hand them to a car's trigger handler
 * as if they had touched it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class SoloTests
{
    [Fact]
    public void MainMenuLeadsToBothGamesAndQuits()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadSoloScene", "wait 0.05");
        Assert.Equal("MenuCarSelectionSolo", Engine.scene);
        Game.Start(1);
        Do("click MenuGameScript LoadMultiScene", "wait 0.05");
        Assert.Equal("MenuCarSelection", Engine.scene);
        Game.Start(1);
        // Game.Run returns false once the game quits: from the LeaveGame button and from Escape in
        // the main menu. A plain wait returns true.
        Assert.False(Game.Run("click MenuGameScript LeaveGame"));
        Game.Start(1);
        Assert.True(Game.Run("wait 0.05"));
        Assert.False(Game.Run("tap Escape"));
    }

    [Fact]
    public void CarChoiceWrapsAndTheRaceSpawnsTheChosenCar()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadSoloScene", "wait 0.05", "click ChoiceCars ButtonLeft");
        // One step left from the default car gives earthcar, and its picture is the car name with
        // "pic" in front.
        Assert.Equal("earthcar", Get<Text>("Canvas/CarText").text);
        Assert.Equal("picearthcar", Get<Image>("Canvas/CarShow").sprite.name);
        Do("click ChoiceCars ButtonRight");
        Assert.Equal("metalcar", Get<Text>("Canvas/CarText").text);
        // The cycle is metalcar, watercar, earthcar. Four steps right from metalcar wrap once
        // round the three cars and land on watercar.
        Do("click ChoiceCars ButtonRight", "click ChoiceCars ButtonRight", "click ChoiceCars ButtonRight", "click ChoiceCars ButtonRight");
        Assert.Equal("watercar", Get<Text>("Canvas/CarText").text);
        Do("click BehaviorSolo MapMenu", "wait 0.05", "click ChoiceMap StartRace", "wait 0.05");
        // The chosen car is spawned and marked for solo play.
        Assert.True(Get<Cars>("watercar(Clone)").SoloPlay);
    }

    [Fact]
    public void MapChoiceWrapsAndItsButtonsLoadTheirScenes()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadSoloScene", "wait 0.05", "click BehaviorSolo MapMenu", "wait 0.05");
        Assert.Equal("MenuMapSelectionSolo", Engine.scene);
        Do("click ChoiceMap ButtonLeft");
        // With two maps, one step left from Map01 wraps to Map02.
        Assert.Equal("Map02", Get<Text>("Canvas/MapText").text);
        Do("click ChoiceMap ButtonRight");
        Assert.Equal("Map01", Get<Text>("Canvas/MapText").text);
        Do("click ChoiceMap ReturnCar", "wait 0.05");
        Assert.Equal("MenuCarSelectionSolo", Engine.scene);
        Do("click BehaviorSolo MapMenu", "wait 0.05", "click ChoiceMap ReturnMenu", "wait 0.05");
        Assert.Equal("MenuGame", Engine.scene);
        Do("click MenuGameScript LoadSoloScene", "wait 0.05", "click BehaviorSolo MapMenu", "wait 0.05", "click ChoiceMap ButtonLeft", "click ChoiceMap StartRace", "wait 0.05");
        Assert.Equal("Map02", Engine.scene);
        // Visiting the menus several times must still leave exactly one SoloSettings.
        Assert.Single(Engine.All<SoloSettings>());
    }

    [Fact]
    public void RaceStartFillsTheGridWithComputerCars()
    {
        Cars player = Solo();
        // Skip(1) drops StarterPosition itself, which GetComponentsInChildren returns first.
        Transform[] slots = Find("StarterPosition").GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Cars[] computers = Computers();
        Assert.Equal(7, computers.Length);
        Assert.True(Find("metalcar(Clone)/Camera").activeSelf);
        Assert.Contains(slots, s => Vector3.Distance(s.position, player.transform.position) < 0.01f);
        Assert.Equal(slots[0].rotation.ToString(), player.transform.rotation.ToString());
        foreach (Cars computer in computers)
        {
            Assert.Equal(slots[0].rotation.ToString(), computer.transform.rotation.ToString());
            Assert.Matches("^(metal|water|earth)car\\(Clone\\)", computer.name);
            Assert.InRange(computer.GetComponent<NavMeshAgent>().speed, 12, 15);
            // Computer cars may sit up to a unit off their slot, while the player stands within
            // 0.01 units.
            Assert.Contains(slots, s => Vector3.Distance(s.position, computer.transform.position) < 1);
        }
        // The nearest slots of the seven computers and the player are all different, so each of
        // the 8 slots holds one car.
        Assert.Equal(8, computers.Select(c => c.transform.position).Append(player.transform.position)
            .Select(p => slots.OrderBy(s => Vector3.Distance(s.position, p)).First()).Distinct().Count());
    }

    [Fact]
    public void DrivingStopsAtTopSpeedSteersBrakesAndRespawns()
    {
        Cars player = Solo();
        Rigidbody body = player.R_voiture;
        Do("tap R");
        // R puts the car back at the fixed reset point.
        Assert.Equal(new Vector3(0, 0.5f, 5), player.transform.position);
        Do("hold W", "wait 3");
        // Multiplying by 3.6 turns m/s into km/h, so the speed levels off near 60 km/h.
        Assert.InRange(body.velocity.magnitude * 3.6f, 59, 61.5f);
        Do("hold D", "wait 0.02");
        Assert.Equal(5, player.cars_w[0].steerAngle);
        Do("hold LeftShift", "wait 0.02");
        // Holding LeftShift steers cars_w[1] by 15, against 5 on cars_w[0] without it.
        Assert.Equal(15, player.cars_w[1].steerAngle);
        float top = body.velocity.magnitude;
        Do("release W", "wait 0.2");
        float coasting = body.velocity.magnitude;
        // Coasting for 0.2 s loses 2 to 4 m/s, while Space loses 4 to 6 m/s in the same time.
        Assert.InRange(top - coasting, 2, 4);
        Do("hold Space", "wait 0.2");
        Assert.InRange(coasting - body.velocity.magnitude, 4, 6);
    }

    [Fact]
    public void BrakingLaysMarksAndLightsTheLamps()
    {
        Cars player = Solo();
        Do("hold W", "wait 1", "release W", "hold S", "wait 0.2");
        // Pressing S while moving forward brakes with torque 500 and lays two skid marks, one at
        // wheel 2.
        Assert.Equal(500, player.cars_w[0].brakeTorque);
        Assert.Equal(2, Engine.All<Derapage>().Count());
        Assert.Contains(Engine.All<Derapage>(), m => Vector3.Distance(m.transform.position, player.cars_w[2].transform.position) < 0.01f);
        Do("release S", "wait 3.1");
        // Skid marks disappear after about 3 s.
        Assert.Empty(Engine.All<Derapage>());
        GameObject lamp = Find("metalcar(Clone)/Lights").transform.GetChild(0).gameObject;
        Do("hold Space", "wait 0.02");
        Assert.True(lamp.activeSelf);
        Assert.Equal(Color.red, lamp.GetComponent<Light>().color);
        Do("release Space", "hold S", "wait 0.02", "release S");
        // Space lights the lamp red, and S turns it yellow.
        Assert.Equal(Color.yellow, lamp.GetComponent<Light>().color);
        Do("hold LeftShift", "hold D", "wait 0.1");
        // Sliding with LeftShift and D leaves a mark at wheel 3.
        Assert.Contains(Engine.All<Derapage>(), m => Vector3.Distance(m.transform.position, player.cars_w[3].transform.position) < 0.01f);
        Do("release LeftShift", "wait 3.1");
        Assert.Empty(Engine.All<Derapage>());
    }

    [Fact]
    public void PMovesTheCameraNearAndBack()
    {
        Solo();
        Transform camera = Find("metalcar(Clone)/Camera").transform;
        Do("tap P");
        // P switches the camera between the near point and the chase offset.
        Assert.Equal(new Vector3(0, 1, 0), camera.localPosition);
        Do("tap P");
        Assert.Equal(new Vector3(0, 3.5f, -10), camera.localPosition);
    }

    [Fact]
    public void ComputerCarsLapTheWaypointsAndUsePhysicsNearThem()
    {
        Solo();
        Cars computer = Computers()[0];
        NavMeshAgent agent = computer.GetComponent<NavMeshAgent>();
        Vector3[] points = Find("IaPath").GetComponentsInChildren<Transform>().Select(t => t.position).ToArray();
        var targets = new System.Collections.Generic.List<int>();
        // The loop runs 3000 frames, long enough for a computer car to go past the later waypoints
        // and loop round.
        for (int frame = 0; frame < 60 * 50; frame++)
        {
            Game.Frame();
            int target = System.Array.IndexOf(points, agent.destination);
            // Index 0 is the IaPath root, so a destination always has to be an actual waypoint.
            Assert.True(target >= 1);
            if (targets.Count == 0 || targets.Last() != target)
                targets.Add(target);
            // A computer car's body is kinematic exactly while its target is 12 or more units
            // away, so physics acts only near waypoints.
            Assert.Equal(agent.remainingDistance >= 12, computer.R_voiture.isKinematic);
        }
        int last = targets.FindIndex(t => t >= 4);
        // After the first target numbered 4 or more, a later target of 2 or less shows the path
        // loops back to its start.
        Assert.True(last >= 0 && targets.Skip(last + 1).Any(t => t <= 2), string.Join(",", targets));
    }

    [Fact]
    public void TheLastWaypointIsTargetedWhenTheDrawGoesPastIt()
    {
        Solo();
        Cars computer = Computers()[0];
        // destPoint and GotoNextPoint are private, so they are reached by reflection.
        typeof(Cars).GetField("destPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(computer, 5);
        // The seed is the first one for which System.Random's first Next(0, 2) returns 1, so the
        // draw in GotoNextPoint comes out as 1.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(0, 2) == 1));
        typeof(Cars).GetMethod("GotoNextPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(computer, null);
        Assert.Equal(Find("IaPath/Point5").transform.position, computer.GetComponent<NavMeshAgent>().destination);
        // From point 5 the car targets Point5, and destPoint goes back to 1.
        Assert.Equal(1, Field(computer, "destPoint"));
    }

    [Fact]
    public void CheckpointsInOrderCountLapsAndTheFallZoneRespawns()
    {
        Cars player = Solo();
        Do("trigger CheckPoint3 metalcar(Clone)/Body/corp", "trigger StartLine metalcar(Clone)/Body/corp");
        Assert.Equal(1, player.CurrentCheckPoint);
        // Checkpoint 3 before checkpoint 2 does not count, so crossing the start line leaves the
        // lap count at 0 and resets the checkpoint to 1.
        Assert.Equal(0, player.Turn);
        Do("trigger CheckPoint2 metalcar(Clone)/Body/corp", "trigger CheckPoint3 metalcar(Clone)/Body/corp");
        Assert.Equal(3, player.CurrentCheckPoint);
        Do("trigger StartLine metalcar(Clone)/Body/corp");
        Assert.Equal(1, player.Turn);
        Assert.Equal(1, player.CurrentCheckPoint);
        Do("trigger CheckPoint2 metalcar(Clone)/Body/corp", "trigger Fall metalcar(Clone)/Body/corp");
        // Falling after checkpoint 2 puts the car at Respawn2.
        Assert.Equal(Find("PlayerPosition/Respawn2").transform.position, player.transform.position);
    }

    [Fact]
    public void RankingGoesByLapsThenCheckpointThenDistance()
    {
        Cars player = Solo();
        Cars rival = Computers()[0];
        player.Turn = 1;
        Do("wait 0.2");
        // One more lap ranks first whatever the checkpoints are.
        Assert.Equal(1, player.Position);
        Assert.Equal("1", Get<Text>("Canvas/TextPosition").text);
        rival.Turn = 1;
        rival.CurrentCheckPoint = 2;
        Do("wait 0.2");
        // On equal laps, the rival's later checkpoint ranks it ahead.
        Assert.Equal("2", Get<Text>("Canvas/TextPosition").text);
        player.CurrentCheckPoint = 2;
        player.transform.position = Find("PlayerPosition/Respawn3").transform.position;
        Do("wait 0.2");
        // With laps and checkpoints equal, moving the player to Respawn3 puts it first again by
        // distance.
        Assert.Equal(1, player.Position);
    }

    [Fact]
    public void TheFinishBoardRanksEveryCarAndThePlayerDrivesOn()
    {
        Cars player = Solo();
        foreach (Cars computer in Computers())
            computer.GetComponent<NavMeshAgent>().enabled = false;
        player.Turn = 2;
        player.CurrentCheckPoint = 3;
        // Crossing the start line at lap 2 and checkpoint 3 finishes the race.
        Do("wait 0.2", "trigger StartLine metalcar(Clone)/Body/corp", "wait 0.2");
        Assert.True(player.IsIa);
        Assert.True(player.GetComponent<NavMeshAgent>().enabled);
        Text[] rows = Find("Canvas/Finish/Rows").GetComponentsInChildren<Text>();
        Assert.Equal(Color.green, rows[player.Position - 1].color);
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Car"))
            Assert.Contains("\t" + car.name.Substring(0, car.name.IndexOf('(')), rows[car.GetComponent<Cars>().Position - 1].text);
    }

    [Fact]
    public void KeysBuyWeaponsAndTheHudFollows()
    {
        Cars player = Solo();
        ObjectManager manager = player.GetComponent<ObjectManager>();
        Do("tap Alpha1");
        // The mine costs 30 of the starting 100, leaving 70, and is dropped 3.5 units behind the
        // car.
        Assert.Equal(70, manager.munitions);
        Assert.True(Vector3.Distance(player.transform.position + player.transform.forward * -3.5f, Engine.All<Weapon>().Single().transform.position) < 0.01f);
        Do("tap Alpha2", "tap Alpha3");
        // The missile costs 50, which leaves 20, too few for the 100-point shield, so the shield
        // light stays off.
        Assert.Equal(20, manager.munitions);
        Assert.NotNull(Find("missile(Clone)"));
        Assert.False(Find("metalcar(Clone)/Lights").transform.GetChild(2).gameObject.activeSelf);
        manager.munitions = 100;
        Do("tap Alpha3");
        Assert.Equal(0, manager.munitions);
        Assert.True(Find("metalcar(Clone)/Lights/Shield").activeSelf);
        Do("hold W", "wait 0.5");
        Assert.Equal("50", Get<Text>("Canvas/Lives").text);
        Assert.Equal("0", Get<Text>("Canvas/Munitions").text);
        Assert.Equal("30 50 100", Get<Text>("Canvas/MinePrice").text + " " + Get<Text>("Canvas/MissilePrice").text + " " + Get<Text>("Canvas/InvincibilityPrice").text);
        Assert.Equal("Laps 1/3", Get<Text>("Canvas/NbrLaps").text);
        Assert.Equal(1, Get<GUIBarScript>("Canvas/HealthBar").Value);
        Vector3 needle = Find("Canvas/Needle").transform.rotation * new Vector3(0, 1, 0);
        // The needle is set to 22 − 5 × speed degrees and turned clockwise, so at rest it points
        // 22° to the left, about −0.384 radians.
        float angle = -player.R_voiture.velocity.magnitude * 5 + 22;
        Assert.Equal(-Mathf.PI * angle / 180, System.MathF.Atan2(needle.x, needle.y), 2);
    }

    [Fact]
    public void ItemsGiveAmmunitionUpToTheCapAndComeBack()
    {
        Cars player = Solo();
        ObjectManager manager = player.GetComponent<ObjectManager>();
        Do("trigger metalcar(Clone) Item");
        // An item adds 10 ammunition and vanishes, then comes back within about 3 s.
        Assert.Equal(110, manager.munitions);
        Assert.Null(Find("Item"));
        Do("wait 3.1");
        manager.munitions = 495;
        Do("trigger metalcar(Clone) Item");
        // 495 + 10 is capped at 500.
        Assert.Equal(500, manager.munitions);
    }

    static GameObject Spawn(string prefab)
    {
        return (GameObject)Object.Instantiate(Resources.Load(prefab), Vector3.zero, Quaternion.identity);
    }

    static void Hit(Cars car, string hazard)
    {
        // The hazard's collider is handed to the car's OnTriggerEnter as if it had entered the
        // car's trigger.
        car.gameObject.SendMessage("OnTriggerEnter", Spawn(hazard).GetComponent<Collider>());
    }

    [Fact]
    public void HazardsCostLivesByCarTypeAndAShieldTakesOneHit()
    {
        ObjectManager manager = Solo().GetComponent<ObjectManager>();
        Hit(manager.GetComponent<Cars>(), "mine");
        // The default type loses 10 of its 50 lives to a mine and spawns an explosion.
        Assert.Equal(40, manager.lives);
        Assert.NotNull(Find("explosion(Clone)"));
        manager.type = ObjectManager.Types.Water;
        Hit(manager.GetComponent<Cars>(), "mine");
        // The Water type loses only 5 lives to a mine, going from 40 to 35, and the Explosion type
        // loses 20 to a missile.
        Assert.Equal(35, manager.lives);
        manager.type = ObjectManager.Types.Explosion;
        Hit(manager.GetComponent<Cars>(), "missile");
        Assert.Equal(15, manager.lives);
        manager.munitions = 100;
        Do("tap Alpha3");
        Hit(manager.GetComponent<Cars>(), "missile");
        // The active shield absorbs one missile and then switches off, so the next hit counts.
        Assert.Equal(15, manager.lives);
        Assert.False(Find("metalcar(Clone)/Lights").transform.GetChild(2).gameObject.activeSelf);
        Hit(manager.GetComponent<Cars>(), "missile");
        Assert.Equal(0, manager.lives);
    }

    [Fact]
    public void MissilesFlyMinesExplodeAndExplosionsFade()
    {
        Cars player = Solo();
        Do("tap Alpha2");
        Missile missile = Engine.All<Missile>().Single();
        // A missile flies forward at 80 units per second and is gone within a second.
        Assert.True(Vector3.Distance(player.transform.forward * 80, missile.GetComponent<Rigidbody>().velocity) < 0.01f);
        Do("wait 1");
        // A destroyed Unity object compares as false, which is how these lines check that it was
        // removed.
        Assert.False(missile);
        GameObject mine = Spawn("mine");
        mine.SendMessage("OnTriggerEnter", Find("Obstacle").GetComponent<Collider>());
        GameObject other = Spawn("mine"), hazard = Spawn("missile");
        other.SendMessage("OnTriggerEnter", hazard.GetComponent<Collider>());
        Do("wait 0.02");
        // A mine touching an obstacle and a mine hit by a missile all vanish and leave three
        // explosions, which fade within 2 s.
        Assert.False(mine || other || hazard);
        Assert.Equal(3, Engine.All<Explosion>().Count());
        Do("wait 2");
        Assert.Empty(Engine.All<Explosion>());
        GameObject shield = Find("metalcar(Clone)/Lights").transform.GetChild(2).gameObject;
        // setCar moves the shield under the given car's transform.
        shield.GetComponent<Shield>().setCar(Computers()[0].transform);
        Assert.Equal(Computers()[0].transform, shield.transform.parent);
    }

    [Fact]
    public void EscapePausesAndThePauseMenuButtonsWork()
    {
        Solo();
        Do("tap Escape");
        Assert.NotNull(Find("SettingsMenu/MenuPause"));
        // Escape both opens and closes the pause menu.
        Do("tap Escape");
        Assert.Null(Find("SettingsMenu/MenuPause"));
        Do("tap Escape", "click SettingsMenu Resume");
        Assert.Null(Find("SettingsMenu/MenuPause"));
        Do("click SettingsMenu ReturnMenu", "wait 0.05");
        Assert.Equal("MenuGame", Engine.scene);
        Assert.Null(Find("BehaviorSolo"));
        Solo();
        // LeaveGame from the pause menu quits the game, so Run returns false.
        Assert.False(Game.Run("click SettingsMenu LeaveGame"));
    }
}
