// Stand-ins for the AR tracker's components (a device): plain components that the AR view turns on
// and off; no tracking happens here.
using UnityEngine;

public class QCARBehaviour : MonoBehaviour {
}

public class DefaultTrackableEventHandler : MonoBehaviour {
}
