/*
 * Pairs a list of Roads with a public position; AddRoad appends to the list, and the Roads
 * property returns that same list.
 */
using UnityEngine;
using System.Collections.Generic;

    public class GroupData
    {
        private List<Roads> _roads;
        public Vector3 _position;

        public GroupData() {
            _roads = new List<Roads>();    
        }

        public void AddRoad(Roads road) {
            _roads.Add(road);
        }

        public List<Roads> Roads {
            get { return _roads; }
        }
    }
