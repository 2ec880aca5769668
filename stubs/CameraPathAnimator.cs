// Stand-in for the camera-path plug-in: the scripts only switch it on; the flight itself is a
// renderer's work and is not rebuilt here.
public class CameraPathAnimator : UnityEngine.MonoBehaviour { }
