/*
 * Holds one node of a graph whose nodes are referred to by integer index. Each node has a list of
 * child indices and a parent index, which defaults to 0. Its distance starts at 1000000 as a large
 * initial value.
 */
using UnityEngine;
using System.Collections.Generic;

    public class GraphNode
    {
        private float _distance;
        private List<int> _children;
        private int _parent;

        public GraphNode() {
            _distance = 1000000;
            _children = new List<int>();
        }

        public void AddChild(int child_node) {
            _children.Add(child_node);
        }

        public List<int> Children {
            get { return _children; }
        }

        public float Distance {
            get { return _distance;}
            set { _distance = value; }
        }

        public int Parent{
            get { return _parent; }
            set { _parent = value; }
        }
    }
