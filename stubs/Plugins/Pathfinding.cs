// Stand-in for the A* Pathfinding Project: AstarPath scans a point graph (nodes are the descendants of
// a root object, linked when within maxDistance) and AIPath moves its transform along the graph.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public AstarData astarData;

    void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        if (astarData == null) return;
        foreach (NavGraph graph in astarData.graphs) graph.Scan();
    }
}

namespace Pathfinding
{
    [Serializable]
    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public NavGraph FindGraphOfType(Type type)
        {
            foreach (NavGraph graph in graphs) if (type.IsInstanceOfType(graph)) return graph;
            return null;
        }
    }

    [Serializable]
    public abstract class NavGraph
    {
        public abstract void Scan();
    }

    [Serializable]
    public class PointGraph : NavGraph
    {
        public Transform root;
        public bool recursive = true;
        public float maxDistance;

        [NonSerialized] public List<Vector3> nodes = new List<Vector3>();
        [NonSerialized] public List<List<int>> links = new List<List<int>>();

        public override void Scan()
        {
            nodes.Clear();
            links.Clear();
            if (root == null) return;
            Collect(root);
            for (int i = 0; i < nodes.Count; i++)
            {
                links.Add(new List<int>());
                for (int j = 0; j < nodes.Count; j++)
                    if (i != j && (maxDistance <= 0f || Vector3.Distance(nodes[i], nodes[j]) <= maxDistance)) links[i].Add(j);
            }
        }

        void Collect(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                nodes.Add(child.position);
                if (recursive) Collect(child);
            }
        }
    }

    public class AIPath : MonoBehaviour
    {
        public Transform target;
        public float speed = 3f;
        List<Vector3> path;

        /// <summary>The shortest way over the graph from the node nearest this object to the node nearest the target, then the target.</summary>
        protected void SearchPath()
        {
            // The search runs to completion right here, in the calling frame, and its result is
            // used at once. The A* Pathfinding Project instead queues each path request and hands
            // the finished path back later through a callback.
            PointGraph graph = (PointGraph)AstarPath.active.astarData.FindGraphOfType(typeof(PointGraph));
            int from = Nearest(graph, transform.position), to = Nearest(graph, target.position);
            float[] cost = new float[graph.nodes.Count];
            int[] previous = new int[graph.nodes.Count];
            List<int> open = new List<int>();
            for (int i = 0; i < cost.Length; i++) { cost[i] = float.MaxValue; previous[i] = -1; open.Add(i); }
            cost[from] = 0f;
            while (open.Count > 0)
            {
                int best = open[0];
                foreach (int i in open) if (cost[i] < cost[best]) best = i;
                if (best == to) break;
                open.Remove(best);
                foreach (int j in graph.links[best])
                {
                    float c = cost[best] + Vector3.Distance(graph.nodes[best], graph.nodes[j]);
                    if (c < cost[j]) { cost[j] = c; previous[j] = best; }
                }
            }
            path = new List<Vector3> { target.position };
            for (int i = to; i != -1; i = previous[i]) path.Insert(0, graph.nodes[i]);
        }

        static int Nearest(PointGraph graph, Vector3 point)
        {
            int nearest = 0;
            for (int i = 1; i < graph.nodes.Count; i++)
                if (Vector3.Distance(graph.nodes[i], point) < Vector3.Distance(graph.nodes[nearest], point)) nearest = i;
            return nearest;
        }

        /// <summary>Moves along the path at speed; the end of the path is one arrival.</summary>
        protected virtual void Update()
        {
            // Nothing in this stub starts a search by itself, so the object stays still until a
            // subclass calls SearchPath. The plugin's AIPath searches again on its own at
            // intervals.
            if (path == null) return;
            transform.position = Vector3.MoveTowards(transform.position, path[0], speed * Time.deltaTime);
            if (transform.position != path[0]) return;
            path.RemoveAt(0);
            if (path.Count > 0) return;
            path = null;
            OnTargetReached();
        }

        public virtual void OnTargetReached()
        {
        }
    }
}
