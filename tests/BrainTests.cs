using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The ant state machine as the game runs it: State codes as the player's interact panel shows
/// them, the task queue, the queen's and the insects' behaviours reaching their brains.
/// </summary>
public class BrainTests : GameTest
{
    AntColony colony;

    Ant_Brain Forager()
    {
        StartNewGame();
        colony = Get<AntColony>("Colony");
        return colony.fouragier_ant[0];
    }

    /// <summary>The player taps the ant on screen, which opens the interact panel for it.</summary>
    string TapStatus(Ant_Brain ant)
    {
        Camera cam = Get<Camera_Manager>("Camera_Manager").get_current_camer().GetComponent<Camera>();
        ant.transform.position = cam.transform.position + cam.transform.forward * 3;
        Host.Frame();
        Host.Tap(cam.WorldToScreenPoint(ant.transform.position + new Vector3(0, 0.5f, 0)));
        Host.Frame();
        Assert.True(Obj("Interact_Panel").activeSelf);
        string status = Get<Text>("Ant_State_Text").text;
        Click("Interact_Close_Button");
        return status;
    }

    [Fact]
    public void StateCodes_ShowAsTheInteractPanelNamesThem()
    {
        Ant_Brain ant = Forager();
        ant.stop();
        ant.walk_around();
        ant.update_state(ant.state);
        Assert.Equal("Status: walking around and searching for food...", TapStatus(ant));

        ant.stop();
        ant.go_to(ant.transform.position + new Vector3(0, 0, 80), 1f);
        ant.update_state(ant.state);
        Assert.Equal("Status: follow trace...", TapStatus(ant));

        ant.stop();
        ant.partrol(5f);
        ant.update_state(ant.state);
        Assert.Equal("Status: patrolling and guarding...", TapStatus(ant));
        NoErrors();
    }

    [Fact]
    public void RestingNestAnt_IsTheOneSentToDig()
    {
        StartNewGame();
        colony = Get<AntColony>("Colony");
        foreach (Ant_Brain a in colony.nest_ant)
        {
            a.stop();
            a.go_to(a.transform.position + new Vector3(0, 0, -200), 1f);
            a.wait(1f);
            a.update_state(a.state);
        }
        Ant_Brain resting = colony.nest_ant[2];
        resting.stop();
        resting.Sleep(30f);
        resting.Idle();
        resting.update_state(resting.state);
        Assert.Equal(State.sleep, resting.state);
        Assert.True(resting.is_busy());

        Get<Player_Brain>("player").get_ants_for_grubing();
        Assert.Equal(State.stop, resting.state);
        Assert.Equal(new[] { State.navigate_to_place }, resting.state_list);
        Assert.True(resting.is_looking);
    }

    [Fact]
    public void Queue_StopClearsAndSwitchesAtOnce_UpdatePopsInOrder()
    {
        Ant_Brain ant = Forager();
        ant.stop();
        Assert.Equal(State.stop, ant.state);
        Assert.Empty(ant.state_list);
        Assert.False(ant.is_busy());

        ant.wait(1f);
        ant.Look_at_point(Vector3.zero, 2f);
        ant.walk_around();
        Assert.True(ant.is_busy());
        Assert.Equal(new[] { State.idle, State.look_at_something, State.wander }, ant.state_list);

        ant.update_state(ant.state);
        Assert.Equal(State.idle, ant.state);
        ant.stop();
        Assert.Empty(ant.state_list);
        Assert.Empty(ant.destiantion_list);
        Assert.Equal(State.stop, ant.state);

        // Wandering counts as free even with work queued behind it.
        ant.walk_around();
        ant.charge(0.1f, false);
        ant.update_state(ant.state);
        Assert.Equal(State.wander, ant.state);
        Assert.False(ant.is_busy());

        // On an empty queue the brain asks its behaviour for work: a forager walks around.
        ant.stop();
        Wait(0.5f);
        Assert.Equal(State.wander, ant.state);
        Assert.Empty(ant.state_list); // taken from the queue, so it runs once
        NoErrors();
    }

    [Fact]
    public void Queen_BehaviourRunsThroughHerBrain()
    {
        Forager();
        Ant_Queen_Brain queen = colony.ant_queen.GetComponent<Ant_Queen_Brain>();

        // Idle, her caste 1 sleeps 10 s.
        queen.stop();
        queen.Idle();
        queen.update_state(queen.state);
        Assert.Equal(State.sleep, queen.state);

        Vector3 target = colony.food_chamber.position;
        queen.call_for_new_queen_pos(target);
        Assert.Equal(new[] { State.navigate_to_place }, queen.state_list);
        queen.update_state(queen.state);
        Wait(20f);
        Assert.True(Vector3.Distance(queen.transform.position, target) <= 5.5f);
        NoErrors();
    }

    [Fact]
    public void Insect_QueuesAndRunsTheAntStates()
    {
        Forager();
        Insect_Brain wasp = Object.Instantiate(Host.SceneObjects().First(g => g.name == "Wasp_Spawner").GetComponent<Spawner>().prefab).GetComponent<Insect_Brain>();
        wasp.transform.position = new Vector3(520, 120, 200);
        Host.Frame();

        // Free, it asks its behaviour for work and wanders over the terrain.
        wasp.stop();
        Host.Frame();
        Assert.Equal(State.wander, wasp.state);
        Vector3 before = wasp.transform.position;
        Wait(2f);
        Assert.True(Vector3.Distance(before, wasp.transform.position) > 1f);

        // go_to queues the nest-chamber walk, which it runs to the point.
        Vector3 point = wasp.transform.position + new Vector3(0, 0, 20);
        wasp.stop();
        wasp.go_to(point, 1f);
        wasp.update_state(wasp.state);
        Assert.Equal(State.navigate_to_place, wasp.state);
        for (int i = 0; i < 500 && wasp.destiantion_list.Count > 0; i++) Host.Frame();
        Assert.Empty(wasp.destiantion_list);
        Assert.True(new Vector2(point.x - wasp.transform.position.x, point.z - wasp.transform.position.z).magnitude <= 4.5f);
        NoErrors();
    }
}
