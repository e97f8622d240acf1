/*
 * Builds the world map scene from saved progress and the world map node table. Start reads the
 * saved current node and loads the final screen once the table's last node is completed. Otherwise
 * it fills a node-to-flag dictionary from the completed ids and from the nodes reachable from the
 * last completed one. Each entry becomes a node control, and links are made only between created
 * nodes. One node gets UI selection, and the panel is shifted to center between the current node
 * and a neighbour. Update closes an open WorldMapMenu on the jump key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Xml;
using Assets.BelnoFen.Scripts.Xml.Other;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.BelnoFen.Scripts.UI.WorldMap
{
	public class WorldMapControl : MonoBehaviour
	{
	    public MapLinkControl MapLinkControlPrefab;

        public MapNodeControl MapNodeControlPrefab;

        public Transform PanelLinks;

        public Transform PanelNodes;

        private XmlWorldMapNode[] xmlNodes;

        /// <summary>
        /// Nodes to instantiate, each mapped to the flag passed to MapNodeControl.Setup. The flag
        /// is true for the first node on an empty history and for nodes reachable from the last
        /// completed one, and false for completed nodes.
        /// </summary>
        private Dictionary<XmlWorldMapNode, bool> xmlNodesForBuildingMap;

	    // id cutted from save - starting from node 1 we iterate nodes adding to the dict nodes from ids
        private List<int> completedLevelsIds;

        /// <summary>
        /// Holds the id saved as current when Start ran, read before BuildCurrentNode overwrites
        /// that saved id.
        /// </summary>
        private XmlWorldMapNode currentNode;



        /// <summary>
        /// Adds completed nodes in history order and skips completed ids that have no table node.
        /// With no history, only the first table node is added, flagged true. Each completed id
        /// must occur once, since Dictionary.Add throws on a repeated key.
        /// </summary>
        private void BuildNodesFromHistory()
	    {
            if (completedLevelsIds.Count == 0)
            {
                xmlNodesForBuildingMap.Add(xmlNodes.FirstOrDefault(), true);
                return;
            }
	        for (int i = 0; i < completedLevelsIds.Count; i++)
	        {
	            int completedNodeId = completedLevelsIds[i];
                // checking ids of nodes - from history we get only one id of a node, not of its neighbours
	            if(!Array.Exists(xmlNodes, node => node.Id == completedNodeId)) continue;
	            else xmlNodesForBuildingMap.Add(xmlNodes.First(item => item.Id == completedNodeId), false);
	        }
	    }

	    /// <summary>
	    /// LastOrDefault yields 0 on an empty history, and 0 stops here, leaving the saved current
	    /// id untouched. Otherwise the saved current id becomes the first next id of the last
	    /// completed node, and each of its next nodes not already present is added with flag true.
	    /// </summary>
	    private void BuildCurrentNode()
	    {
            // creating current node - last saved node in the history
	        int lastSavedNodeId = SaveGameDataContainer.CompletedLevels.LastOrDefault();
            if (lastSavedNodeId == 0) return;
            XmlWorldMapNode lastNode = xmlNodes.First(node => node.Id == lastSavedNodeId);

            // setting current earned node id
            ushort currentNodeId = lastNode.NextNodesIds.FirstOrDefault();
	        SaveGameDataContainer.CurrentNodeId =currentNodeId;

            // adding visible linked node to available list
            for (int k = 0; k < lastNode.NextNodesIds.Length; k++)
            {
                if (xmlNodesForBuildingMap.ContainsKey(xmlNodes.First(item => item.Id == lastNode.NextNodesIds[k]))) continue;
                XmlWorldMapNode linkedNodeOfLast = xmlNodes.First(item => item.Id == lastNode.NextNodesIds[k]);
                xmlNodesForBuildingMap.Add(linkedNodeOfLast, true);
            }
        }

	    private bool CheckIfLastNode()
	    {
	        return completedLevelsIds.Exists(id => id == xmlNodes.LastOrDefault().Id);
	    }


        private void Start()
	    {
            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.WorldMap, true);

            GameSessionModel.ExitTriggered = false;

            int savedNodeId = SaveGameDataContainer.CurrentNodeId;

            xmlNodes = XmlDataProvider.Instance.XmlOther.WorldMap.Nodes;
            currentNode = xmlNodes.First(item => item.Id == savedNodeId);

            // This is the save container's own list, so the check below and later lookups see the
            // same data.
            completedLevelsIds = SaveGameDataContainer.CompletedLevels;

            xmlNodesForBuildingMap = new Dictionary<XmlWorldMapNode, bool>();
            if (CheckIfLastNode())
	        {
                GameScreenSwitcher.Instance.LoadScene("FinalScreen");
	            return;
	        }

            // History must be added first, because BuildCurrentNode skips next nodes already
            // present, so a completed neighbour keeps its false flag.
            BuildNodesFromHistory();
	        BuildCurrentNode();

            // building map ...

            var nodes = new Dictionary<ushort, MapNodeControl>(xmlNodes.Length);
	        foreach (KeyValuePair<XmlWorldMapNode, bool> pair in xmlNodesForBuildingMap)
            {
                XmlWorldMapNode xmlNode = pair.Key;
                bool visibility = pair.Value;
                MapNodeControl prefab = Instantiate(MapNodeControlPrefab);
                prefab.name = "Node #" + xmlNode.Id;
                prefab.transform.SetParent(PanelNodes, false);

                prefab.Setup(xmlNode, visibility);

                nodes[xmlNode.Id] = prefab;
            }

            var links = new List<MapLinkControl>();
            // A link is made only when both ends were created, so edges into unreached nodes are
            // left out. Its completed state follows whether the target id is in the history.
            for (int i = 0; i < nodes.Count; i++)
	        {
	            var fromNode = nodes.ElementAt(i).Value;
	            foreach (var nextNodeId in fromNode.Node.NextNodesIds)
                {
                    if(nodes.Find(nextNodeId) == null) continue;
                    MapLinkControl prefab = Instantiate(MapLinkControlPrefab);
                    prefab.transform.SetParent(PanelLinks, false);
                    MapNodeControl toNode = nodes[nextNodeId];
	                links.Add(prefab);
	                prefab.name = $"Link #{fromNode.Node.Id}->{toNode.Node.Id}";
                    bool levelCompleted = SaveGameDataContainer.CompletedLevels.Exists(id => id == toNode.Node.Id);
                    prefab.Setup(fromNode, toNode, levelCompleted);
                }
	        }

		    // Select appropriate node:
            MapNodeControl nodeToSelect = nodes[
		        !SaveGameDataContainer.CompletedLevels.Exists(id => id == currentNode.Id) ?
                currentNode.Id :
                currentNode.NextNodesIds.FirstOrDefault()
		    ];
            // The selected node is the current node while it is uncompleted, else its first next
            // node; the dictionary indexer throws if that node was not created.
            EventSystem.current.SetSelectedGameObject(nodeToSelect.gameObject);
		    nodeToSelect.IsFocused = true;

			// Center map
            Global.Logger.Write($"Current node id is={currentNode.Id} - centering map on it");
            var panelRect = transform.GetChild(0).GetComponent<RectTransform>();
            var anchorPosition = nodes[currentNode.Id].GetComponent<RectTransform>().anchoredPosition;
                // proper node position (anchoredPosition - which we calculated in Prefab)
            var nextNode = nodes.Find(currentNode.NextNodesIds.FirstOrDefault());
            Vector2 nextNodeAnchorPosition = Vector2.zero;
	        // Finds a node that lists the current node as a next node, a predecessor; if several
	        // do, the last one enumerated wins. It is used only when the current node has no
	        // created next node.
	        foreach (var node in nodes)
	        {
	            bool isCurrentNode = node.Value.Node.NextNodesIds
	                .Any(id => id == currentNode.Id);
	            if (isCurrentNode)
	            {
	                nextNodeAnchorPosition = node.Value.GetComponent<RectTransform>().anchoredPosition;
                }
	        }
            var nextAnchorPosition = nextNode == null ? Vector2.zero : nextNode.GetComponent<RectTransform>().anchoredPosition;

            Vector2 centerVectorInit = Vector2.zero;
            Vector2 vectorToNext =Vector2.zero;
	        var sizeD = panelRect.sizeDelta;

	        centerVectorInit = new Vector2(sizeD.x / 2, panelRect.sizeDelta.y / 2);
		    if (nextAnchorPosition != Vector2.zero) vectorToNext = nextAnchorPosition - anchorPosition;
            else if(nextNodeAnchorPosition != Vector2.zero) vectorToNext = nextNodeAnchorPosition - anchorPosition;
	        // Centers the midpoint between the current node and its neighbour. For example, a
	        // panel of 800x400 gives (400,200); current at (100,50) and next at (300,50) give
	        // vectorToNext (200,0), so the panel goes to (400,200)-(200,50)=(200,150). A neighbour
	        // exactly at (0,0) counts as absent.
	        centerVectorInit -= anchorPosition + (vectorToNext / 2 );

	        panelRect.anchoredPosition = centerVectorInit;
        }

        private void Update()
	    {
	        if (GameInput.IsGameKeyDown(GameKey.Jump_C, true))
	        {
	            WorldMapMenu menu = FindObjectOfType<WorldMapMenu>();
	            // Unity's object bool test skips a menu that is missing or destroyed.
	            if (menu) menu.CloseMenu();
            }
        }
	}
}
