// Stand-in for the in-game log viewer: it has no screen to draw on here.
public class Reporter : UnityEngine.MonoBehaviour
{
    public void OnGUIDraw() { }
}
