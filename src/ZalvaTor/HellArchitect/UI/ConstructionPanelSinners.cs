/*
 * Shows one slot widget for each character place on a building. UpdateSlots activates and
 * initializes as many ConstructionPanelSinner entries as the used construction's
 * maxCharsUsingObject, and hides the rest. Initialize stores the placed object and the
 * construction it uses. SetUsedConstruction can later swap that construction, and it refreshes the
 * slots only once Initialize has stored the object.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelSinners : MonoBehaviour
    {
        [SerializeField] private ConstructionPanel _ConstructionPanel;
        [SerializeField] private ConstructionPanelSinner[] _Sinners;

        [SerializeField]  private Vector3 scaleForSinnersSlotsWhenFewerThan3 = new Vector3(1.1f, 1.1f, 1.1f);

        private ConstructionObject _Construction;
        private BaseConstruction usedCosntruction;

        public void SetUsedConstruction(BaseConstruction constr)
        {
            usedCosntruction = constr;

            if (_Construction != null)
                UpdateSlots();
        }

        public ConstructionPanelSinner[] Sinners => _Sinners;

        public void Initialize(ConstructionObject construction)
        {
            _Construction = construction;
            SetUsedConstruction(construction.construct);

            UpdateSlots();
        }

        public void UpdateSlots()
        {
            // This count must not exceed _Sinners.Length, or the indexing below throws. Example: 2
            // slots with 4 entries shows entries 0 and 1, scaled by
            // scaleForSinnersSlotsWhenFewerThan3, and hides entries 2 and 3.
            int cnSlot = usedCosntruction.maxCharsUsingObject;

            for (int i = 0; i < cnSlot; i++)
            {
                _Sinners[i].gameObject.SetActive(true);
                _Sinners[i].Initialize(_Construction, i);
                _Sinners[i].transform.localScale = ((cnSlot < 3)) ? scaleForSinnersSlotsWhenFewerThan3 : Vector3.one;
            }
            for (int i = cnSlot; i < _Sinners.Length; i++)
            {
                _Sinners[i].gameObject.SetActive(false);
            }
        }
    }
}
