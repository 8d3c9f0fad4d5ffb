// Stand-in for I2 Localization's Localize component: keeps its term.
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm;

        public string Term { get { return mTerm; } set { mTerm = value; } }
    }
}
