/*
 * Pools TipsNodes on a stack: GetNode pops a returned node or instantiates a new one under this
 * transform, and ReturnNode pushes it back. Instance is set only once Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The pool of TipsNodes. The node returned last is handed out first.</summary>
public class TipsManager : MonoBehaviour
{
    public static TipsManager Instance;
    private Stack<TipsNode> pool = new Stack<TipsNode>();

    void Awake()
    {
        Instance = this;
    }

    public TipsNode GetNode()
    {
        if (pool.Count > 0) { return pool.Pop(); }
        var node = Instantiate(ResourcesLoader.getTipsNodePrefab(), transform).GetComponent<TipsNode>();
        node.SetManager(this);
        return node;
    }

    public void ReturnNode(TipsNode node)
    {
        pool.Push(node);
    }
}
