using ZalvaTor.HellArchitect.Data.Research;
using ZalvaTor.HellArchitect.ResearchModule;

namespace Host
{
    /// <summary>
    /// The research tree: a node unlocks its buildings once paid with green crystals and developed for its time; a node
    /// whose prerequisites (its linked children) are all developed can be researched. The root (the basics) is developed
    /// from the start; then Cooking (kitchen), and after it Art (statue) and Pain (rack).
    /// </summary>
    public static partial class Assets
    {
        public static BaseNodeGraphData ResearchTree;
        /// <summary>The three look variants of a research node's state.</summary>
        public static ZalvaTor.HellArchitect.Hell.UI.Research.Node.SpriteTable StateSprites;

        static void MakeResearch()
        {
            StateSprites = SceneKit.Asset<ZalvaTor.HellArchitect.Hell.UI.Research.Node.SpriteTable>("NodeStateSprites");
            StateSprites.Variants = SceneKit.Sprites(3);
            ResearchTree = SceneKit.Asset<BaseNodeGraphData>("ResearchTree");
            var basics = Node("Basics", "5d0c6a8e-3f2b-4c61-9a57-0b1e2f3a4c01", 0, 0, 0, Whiteboard);
            var cooking = Node("Cooking", "7a1f4e2d-8b3c-4d95-a6e0-1c2d3e4f5a02", 1, 2, 10, Kitchen);
            var art = Node("Art", "9e2b7c4a-1d5f-4a83-b7c1-2d3e4f5a6b03", 2, 3, 10, Statue);
            var pain = Node("Pain", "b3c8d5e1-6f2a-4b74-8c92-3e4f5a6b7c04", 2, 3, 10, Rack);
            cooking.Link(basics);
            art.Link(cooking);
            pain.Link(cooking);
            ResearchTree.GetNodes().AddRange(new BaseNode[] { basics, cooking, art, pain });
        }

        /// <summary>A node at the given row, with the GUID its asset keeps (saves name nodes by it); its children (Link) are the nodes it needs first.</summary>
        static ResearchTechNodeData Node(string name, string guid, int row, float cost, float time, params BaseConstruction[] unlocks)
        {
            var node = SceneKit.Asset<ResearchTechNodeData>(name);
            node.GUID = guid;
            node.position = new UnityEngine.Vector2(ResearchTree.GetNodes().Count * 100, row * 100);
            node.UnlockCost = cost;
            node.UnlockTime = time;
            node.category = Category.GENERAL;
            node.ActiveSprite = node.LockedSprite = new UnityEngine.Texture2D(4, 4);
            node.Header = new PixelCrushers.StringField { text = name };
            node.Description = new PixelCrushers.StringField { text = name + " research." };
            foreach (var b in unlocks)
            {
                var tech = SceneKit.Asset<Technology>("Tech_" + b.name);
                tech.Icon = SceneKit.BlankSprite;
                tech.Data = b;
                node.technologies.Add(tech);
            }
            return node;
        }
    }
}
