// Stand-in for A* Pathfinding's AIPath and AIDestinationSetter: the members the maze uses, with no path search.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public float maxSpeed = 1f;
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }
}
