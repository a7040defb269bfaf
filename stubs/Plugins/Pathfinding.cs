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

        public virtual void OnTargetReached()
        {
        }
    }
}
