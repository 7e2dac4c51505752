// Stand-in for A* Pathfinding's AIPath and AIDestinationSetter: the members the maze uses; AIPath heads straight for the target, with no path search.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public float maxSpeed = 1f;

        void Update()
        {
            Transform target = GetComponent<AIDestinationSetter>()?.target;
            if (canMove && target != null)
            {
                transform.position = Vector3.MoveTowards(transform.position, target.position, maxSpeed * Time.deltaTime);
            }
        }
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }
}
