// Engine stand-in: a plain replacement for the engine's navigation (UnityEngine.AI). An enabled
// agent is on the NavMesh and walks straight toward its destination at its speed each frame.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    /// <summary>
    /// Unlike Unity, there is no path here: the agent slides straight toward its goal,
    /// SetDestination always returns true, and steeringTarget is the goal itself.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float radius = 0.5f;
        public bool updateUpAxis = true;
        bool stopped;
        Vector3 goal;
        bool has_goal;

        public bool isOnNavMesh { get { return Engine.IsLive(this); } }
        public bool isStopped { get { return stopped; } set { stopped = value; } }
        public Vector3 destination { get { return has_goal ? goal : transform.position; } set { SetDestination(value); } }
        public Vector3 steeringTarget { get { return has_goal ? goal : transform.position; } }

        public bool SetDestination(Vector3 target)
        {
            goal = target;
            has_goal = true;
            return true;
        }

        internal static void StepAll(float dt)
        {
            var agents = new List<NavMeshAgent>();
            foreach (var g in Engine.objects)
                if (!g.destroyed && !g.is_asset && g.activeInHierarchy)
                    foreach (var c in g.components) if (c is NavMeshAgent a && a.enabled) agents.Add(a);
            foreach (var a in agents)
            {
                if (!a.has_goal || a.stopped) continue;
                var pos = a.transform.position;
                a.transform.position = Vector3.MoveTowards(pos, a.goal, a.speed * dt);
            }
        }
    }

    public class NavMeshLink : Behaviour { }
}
