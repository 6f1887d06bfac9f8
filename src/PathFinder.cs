/*
 * Holds three maze searches that store their results on the maze's nodes or in static lists. AStar
 * finds a shortest route between two node indices and turns its first step into a compass
 * direction. BFS links every node reachable from the start into a parent tree. SearchAllPaths
 * lists every non-repeating route from start to goal, shortest first. Nodes are indexed row by
 * row, and all state is static and cleared by each search, so searches must not overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathFinder
{
    public class AStar
    {
        private static List<Maze.Node> sOpenList = new List<Maze.Node>();
        private static List<Maze.Node> sClosedList = new List<Maze.Node>();

        public static MovableDirection FindNextStepNode(Maze maze, int start)
        {
            return FindNextStepNode(maze, start, maze.GoalNodeIndex);
        }

        /// <summary>
        /// Runs Search, then follows the end node's parent chain back to the node just after start.
        /// Returns DIRECTION_COUNT when end was not reached or that node is not one of start's four
        /// neighbours. Example with width 10 and start 23: north is 13, east 24, south 33, west 22.
        /// </summary>
        public static MovableDirection FindNextStepNode(Maze maze, int start, int end)
        {
            Search(maze, start, end);

            Maze.Node targetNode = GetParentNode(maze.Nodes[end]);
            // This is also null when end equals start, because start never gets a parent.
            if (targetNode == null)
            {
                // No path found
                return MovableDirection.DIRECTION_COUNT;
            }

            MovableDirection dir = MovableDirection.DIRECTION_COUNT;

            // North
            if (targetNode.Index == (start - maze.MazeWidth))
            {
                dir = MovableDirection.NORTH;
            }
            // East
            else if (targetNode.Index == (start + 1))
            {
                dir = MovableDirection.EAST;
            }
            // South
            else if (targetNode.Index == (start + maze.MazeWidth))
            {
                dir = MovableDirection.SOUTH;
            }
            // West
            else if (targetNode.Index == (start - 1))
            {
                dir = MovableDirection.WEST;
            }

            return dir;
        }

        /// <summary>
        /// Recurses to the root and returns the node whose parent is the root, which is the first
        /// step of the route. Example: the chain E→B→A→S returns A. If E's parent is S, E itself is
        /// returned. A node with no parent gives null.
        /// </summary>
        public static Maze.Node GetParentNode(Maze.Node node)
        {
            if (node.ParentNode != null)
            {
                var target = GetParentNode(node.ParentNode);
                if (target == null)
                {
                    return node;
                }
                else
                {
                    return target;
                }
            }
            else
            {
                return null;
            }
        }

        public static void Search(Maze maze, int start, int end)
        {
            // Every parent link is reset, because the route is read back through these links
            // afterwards.
            foreach (var aNode in maze.Nodes)
            {
                aNode.ParentNode = null;
            }

            sOpenList.Clear();
            sClosedList.Clear();

            sOpenList.Add(maze.Nodes[start]);

            // The search stops as soon as end is given a parent, which is when end is first
            // discovered, not when it is popped. If end is unreachable, the loop runs until the
            // open list is empty and end keeps a null parent.
            while (sOpenList.Count > 0)
            {
                // Find F-Value with minimum node
                var currNode = getNodeFromOpenList();

                // Move current Node from open List to closed List
                sOpenList.Remove(currNode);
                sClosedList.Add(currNode);

                foreach (Maze.Node adjNode in currNode.AdjacentNodes)
                {
                    if (sClosedList.Contains(adjNode))
                    {
                        continue;
                    }

                    // Not in open list
                    if (!sOpenList.Contains(adjNode))
                    {
                        adjNode.ParentNode = currNode;

                        if (adjNode.Index == end)
                        {
                            return;
                        }

                        // Neighbours of start get G = 1 without reading start's own GValue, which
                        // this method never sets.
                        adjNode.GValue = (currNode.Index == start ? 1 : (currNode.GValue + 1));
                        adjNode.HValue = CalculateDistanceToGoal(maze.MazeWidth, end, adjNode);
                        adjNode.FValue = adjNode.GValue + adjNode.HValue;
                        sOpenList.Add(adjNode);
                    }
                    // Already in Open List, check to see if this path to that square is better, 
                    // using G cost as the measure. 
                    // A lower G cost means that this is a better path. 
                    else if (adjNode.GValue > (currNode.GValue + 1))
                    {
                        // A cheaper route to an open node re-parents it. HValue is kept because
                        // the goal has not changed.
                        adjNode.ParentNode = currNode;
                        adjNode.GValue = (currNode.GValue + 1);
                        adjNode.FValue = adjNode.GValue + adjNode.HValue;
                    }
                }
            }
        }

        /// <summary>
        /// Scans the open list for the smallest FValue. Because the test is &lt;=, ties go to the
        /// later entry. It is only called while the list is non-empty.
        /// </summary>
        private static Maze.Node getNodeFromOpenList()
        {
            int index = 0;
            int minVal = sOpenList[0].FValue;

            for (int i = 1; i < sOpenList.Count; ++i)
            {
                if (sOpenList[i].FValue <= minVal)
                {
                    index = i;
                    minVal = sOpenList[i].FValue;
                }
            }

            return sOpenList[index];
        }

        /// <summary>
        /// Manhattan distance in rows and columns. Example: width 10, node 23, goal 47. Rows 2 and
        /// 4 give 2, columns 3 and 7 give 4, so H = 6.
        /// </summary>
        private static int CalculateDistanceToGoal(int mazeWidth, int goal, Maze.Node node)
        {
            int hValue = 0;
            hValue += Mathf.Abs(node.Index / mazeWidth - goal / mazeWidth);
            hValue += Mathf.Abs(node.Index % mazeWidth - goal % mazeWidth);
            return hValue;
        }

        public static void ShowPath(Maze maze)
        {
            ShowPath(maze.GoalNode);
        }

        /// <summary>
        /// Places a red sphere tagged Path at each node while recursing to the root, then logs how
        /// many Path objects exist.
        /// </summary>
        private static void ShowPath(Maze.Node node)
        {
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            go.tag = "Path";
            go.layer = LayerMask.NameToLayer("TopView");
            go.transform.localPosition = node.Position;
            go.renderer.material.SetColor("_Color", Color.red);
            
            if (node.ParentNode != null)
            {
                ShowPath(node.ParentNode);
            }
            else
            {
                Debug.LogError("Length = " + GameObject.FindGameObjectsWithTag("Path").Length);
            }
        }
    }

    /// <summary>
    /// Breadth-first walk from the start node. Nodes are marked on enqueue, so each reachable node
    /// keeps the parent it was first found from. Following those parents gives a route back to
    /// start with the fewest steps.
    /// </summary>
    public class BFS
    {
        private static Queue<Maze.Node> sQueue = new Queue<Maze.Node>();
        private static HashSet<int> sVisited = new HashSet<int>();

        public static void Search(Maze maze)
        {
            // Set all node parent to null
            foreach (var aNode in maze.Nodes)
            {
                aNode.ParentNode = null;
            }

            sQueue.Clear();
            sVisited.Clear();

            sQueue.Enqueue(maze.StartNode);


            while (sQueue.Count > 0)
            {
                var aNode = sQueue.Dequeue();
                sVisited.Add(aNode.Index);

                foreach (Maze.Node adjNode in maze.Nodes[aNode.Index].AdjacentNodes)
                {
                    if (!sVisited.Contains(adjNode.Index))
                    {
                        adjNode.ParentNode = aNode;
                        sQueue.Enqueue(maze.Nodes[adjNode.Index]);
                        sVisited.Add(adjNode.Index);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Depth-first listing of every route from start to goal that repeats no node.
    /// </summary>
    public class SearchAllPaths
    {
        public static List<List<int>> Paths = new List<List<int>>();

        private static List<Maze.Node> sNodes = null;

        /// <summary>
        /// Must run before ShowPath, which reads node positions through sNodes. Logs the elapsed
        /// real time.
        /// </summary>
        public static void Search(Maze maze)
        {
            Paths.Clear();
            sNodes = maze.Nodes;
            
            float startTime = Time.realtimeSinceStartup;

            List<int> visited = new List<int>();

            visited.Add(maze.StartNodeIndex);

            SearchAll(maze, visited);

            Debug.LogWarning("Path finding done");
            Debug.Log("Time spent: " + (Time.realtimeSinceStartup - startTime));
        }

        /// <summary>
        /// visited is the current route used as a stack. The first loop records a route if the goal
        /// is adjacent. The second loop extends into each other unvisited neighbour and removes it
        /// afterwards, so visited comes back unchanged.
        /// </summary>
        private static void SearchAll(Maze maze, List<int> visited)
        {
            var adjacentNodes = maze.Nodes[visited[visited.Count - 1]].AdjacentNodes;

            foreach (Maze.Node adjNode in adjacentNodes)
            {
                if (visited.Contains(adjNode.Index))
                {
                    continue;
                }
                else if (adjNode.Index == maze.GoalNodeIndex)
                {
                    visited.Add(adjNode.Index);

                    AddPath(visited);

                    visited.RemoveAt(visited.Count - 1);
                    break;
                }
            }

            foreach (Maze.Node adjNode in adjacentNodes)
            {
                if (visited.Contains(adjNode.Index) || adjNode.Index == maze.GoalNodeIndex)
                {
                    continue;
                }

                visited.Add(adjNode.Index);
                SearchAll(maze, visited);
                visited.RemoveAt(visited.Count - 1);
            }
        }

        /// <summary>
        /// Stores a copy before the first strictly longer route. This keeps Paths shortest first,
        /// with equal lengths in discovery order. Example: counts 3, 5, 5 plus a new 4 gives 3, 4,
        /// 5, 5.
        /// </summary>
        private static void AddPath(List<int> visited)
        {
            List<int> path = new List<int>(visited);

            for (int i = 0; i < Paths.Count; ++i)
            {
                if (Paths[i].Count > path.Count)
                {
                    Paths.Insert(i, path);
                    return;
                }
            }

            Paths.Add(path);
        }

        /// <summary>
        /// Clears earlier markers, then draws one sphere per node, shaded from black at start
        /// toward white. A route of 4 nodes uses 0, 0.25, 0.5 and 0.75. pathIndex must be below
        /// Paths.Count.
        /// </summary>
        public static void ShowPath(int pathIndex)
        {
            if (Paths.Count <= 0)
            {
                return;
            }

            HidePath();

            List<int> path = Paths[pathIndex];

            for (int i = 0; i < path.Count; ++i)
            {
                GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                go.tag = "Path";
                go.layer = LayerMask.NameToLayer("TopView");
                go.transform.localPosition = sNodes[path[i]].Position;
                float colorValue = (float)i / path.Count;
                go.renderer.material.SetColor("_Color", new Color(colorValue, colorValue, colorValue));
            }
        }

        /// <summary>
        /// Destroys every object tagged Path, including the markers placed by AStar.ShowPath.
        /// </summary>
        public static void HidePath()
        {
            var pathes = GameObject.FindGameObjectsWithTag("Path");
            foreach (var path in pathes)
            {
                Object.Destroy(path);
            }
        }

        private static void PrintPath(List<int> visited)
        {
            string str = string.Empty;

            foreach (var aNode in visited)
            {
                str += aNode + ", ";
            }

            Debug.LogError("path = " + str);
        }
    }
}
