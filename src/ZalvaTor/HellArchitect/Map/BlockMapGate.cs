/*
 * Map object that, after base initialization, places its gate construction instantly at startPos
 * through the constructions manager.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Hell;

namespace ZalvaTor.HellArchitect.Map {
    public class BlockMapGate : BaseObject
    {
        public BaseConstruction gate;
        public Vector2 startPos;
        public override void init()
        {
            base.init();
            GlobalDataContainer.It.constrMgr.addInstantConstruction(startPos, gate, false);
        }
    }
}
