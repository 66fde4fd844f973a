// Stand-in for the effects pack's CFX_Demo_Translate component (the class alone: it is only
// enabled or disabled by CFX_AutoStopLoopedEffect).
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
}
