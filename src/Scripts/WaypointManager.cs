/*
 * Holds patrol paths as lists of Waypoint scripts and hands them out by index. Init builds them
 * from four entities into two paths of two waypoints each. GetPath returns a new empty list for an
 * index past the end, while the other lookups index Paths directly. getNextLogicalWaypoint walks
 * greedily from a waypoint toward an endpoint: at each step it takes whichever of the up, down,
 * left and right neighbours lies closest to the endpoint, and appends it to the list it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpScripts.ManagedCodes;
using CSharpScripts.Scripts;

namespace CSharpScripts.Scripts
{
    class WaypointManager : MonoBehaviour
    {
        public Entity P1W1;
        public Entity P1W2;
        public Entity P2W1;
        public Entity P2W2;
        /// <summary>
        /// Init fills indices 0 and 1; any lookup made before Init sees an empty list.
        /// </summary>
        private List<List<Waypoint>> Paths = new List<List<Waypoint>>();
        public override void Init()
        {
            Paths.Add(new List<Waypoint>());
            Paths[0].Add(P1W1.GetScript<Waypoint>());
            Paths[0].Add(P1W2.GetScript<Waypoint>());
            Paths.Add(new List<Waypoint>());
            Paths[1].Add(P2W1.GetScript<Waypoint>());
            Paths[1].Add(P2W2.GetScript<Waypoint>());
        }

        public override void Update()
        {

        }
        public List<Waypoint> GetPath(int PathNO)
        {
            // Only indices at or above Count get the empty list; with two paths, for example,
            // passing 2 returns an empty list.
            if (PathNO >= Paths.Count)
            {
                return new List<Waypoint>();
            }
            else
                return Paths[PathNO];
        }
       public List<Waypoint> GetChangeShiftPath(int newPath)
        {
            // Unlike GetPath, this indexes Paths with no range check.
            return Paths[newPath];
        }
        
       
        public List<Waypoint> GetChangeShiftPath(Waypoint currentWaypoint, int newPathNO)
        {
            List<Waypoint> shiftChangePath = new List<Waypoint>();
            int i = 0;
            while(i<Paths[newPathNO].Count)
            {
                ++i;
            }
            
            //return the shift change path as a List of waypoints
            return shiftChangePath;
            
        }
       private void getNextLogicalWaypoint(Waypoint current, Waypoint endpoint, List<Waypoint> shiftChangePath)
        {
            if (current == endpoint)
            {
                return;
            }

            // Up is the starting candidate, and each later neighbour replaces it only when
            // strictly closer, so a tie keeps the earlier one in the order up, down, left, right.
            Waypoint validWaypoint = current.up.GetScript<Waypoint>();

            if(Vector2D.Magnitude(endpoint.position- current.down.GetScript<Waypoint>().position) < Vector2D.Magnitude(endpoint.position - validWaypoint.position) )
            {
                validWaypoint = current.down.GetScript<Waypoint>();
            }
            if (Vector2D.Magnitude(endpoint.position - current.left.GetScript<Waypoint>().position) < Vector2D.Magnitude(endpoint.position - validWaypoint.position))
            {
                validWaypoint = current.left.GetScript<Waypoint>();
            }
            if (Vector2D.Magnitude(endpoint.position - current.right.GetScript<Waypoint>().position) < Vector2D.Magnitude(endpoint.position - validWaypoint.position))
            {
                validWaypoint = current.right.GetScript<Waypoint>();
            }
            shiftChangePath.Add(validWaypoint);
            // The recursion stops only when a step lands on the same Waypoint instance as
            // endpoint.
            getNextLogicalWaypoint(validWaypoint, endpoint, shiftChangePath);

            return;
        }
    }

}
