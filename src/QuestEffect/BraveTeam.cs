/*
 * Quest effect that records its constructor argument in the inherited Value.
 */
using UnityEngine;

namespace QuestEffect
{
    public class BraveTeam : Base
    {
        public BraveTeam(int up)
        {
            Value = up;
        }
        public override void SetActive()
        {
        }
    }
}
