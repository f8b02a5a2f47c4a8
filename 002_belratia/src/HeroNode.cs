using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The points of a battle model where skill effects attach: head, body, hands and weapons. Nodes
/// not set are found among the model's children by name ("head", "body", "hand", "weapon"); the
/// model's own transform stands in for a part it lacks.
/// </summary>
public class HeroNode : MonoBehaviour
{
    public Transform head;
    public Transform body;
    public Transform[] hand;
    public Transform[] weapon;

    void Awake()
    {
        if (head == null)
            head = FindNodes("head")[0];
        if (body == null)
            body = FindNodes("body")[0];
        if (hand == null || hand.Length == 0)
            hand = FindNodes("hand");
        if (weapon == null || weapon.Length == 0)
            weapon = FindNodes("weapon");
    }

    Transform[] FindNodes(string part)
    {
        List<Transform> nodes = new List<Transform>();
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t != transform && t.name.ToLower().Contains(part))
                nodes.Add(t);
        }
        if (nodes.Count == 0)
            nodes.Add(transform);
        return nodes.ToArray();
    }
}
