// Stands in for the game's own types.
using System.Collections.Generic;
using UnityEngine;

public class ZNetScene : MonoBehaviour
{
    public List<GameObject> m_prefabs = new List<GameObject>();
    private void Awake() { }
}
public class ZNetView : MonoBehaviour { }
public class TimedDestruction : MonoBehaviour
{
    public float m_timeout;
    public bool m_triggerOnAwake;
}
