/*
 * Base of a binary decision tree: each node runs its decision test and descends into the true or
 * false slot, returning the State found at a leaf. For each slot, the constructors fill either a
 * child node or a state and leave the other null. All nodes and states in one tree end up sharing
 * a single AIData dictionary. Setting AIData pushes the reference downward, and each constructor's
 * fresh dictionary replaces those its children built.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class Node
{
    private Dictionary<AIData, object> _AIData;
    /// <summary>
    /// Index 0 is the true branch and index 1 the false branch, matching the state array.
    /// </summary>
    private Node[] children;
    protected State[] state;



    public Node(Node trueChild, Node falseChild)
    {
        children = new Node[2];
        state = new State[2];
        children[0] = trueChild;
        children[1] = falseChild;
        state[0] = null;
        state[1] = null;
        initializeAIData();
    }

    public Node(Node trueChild, State falseChild)
    {
        children = new Node[2];
        state = new State[2];
        children[0] = trueChild;
        children[1] = null;
        state[0] = null;
        state[1] = falseChild;
        initializeAIData();
    }
    public Node(State trueChild, Node falseChild)
    {
        children = new Node[2];
        state = new State[2];
        children[0] = null;
        children[1] = falseChild;
        state[0] = trueChild;
        // AIData is still null at this point; the dictionary made by initializeAIData below is
        // pushed to both branches afterwards.
        falseChild.AIData = AIData;
        trueChild.AIData = AIData;
        state[1] = null;
        initializeAIData();
    }
    public Node(State trueChild, State falseChild)
    {
        children = new Node[2];
        state = new State[2];
        children[0] = null;
        children[1] = null;
        state[0] = trueChild;
        state[1] = falseChild;
        initializeAIData();
    }
    public Dictionary<AIData, object> AIData
    {
        get { return _AIData; }
        // This propagates recursively, so assigning at the root reaches every node and state
        // beneath it.
        set
        {
            _AIData = value;
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i] != null)
                {
                    children[i].AIData = _AIData;
                }
            }
            for (int i = 0; i < state.Length; i++)
            {
                if (state[i] != null)
                {
                    state[i].AIData = _AIData;
                }
            }
        }
    }

	public State evaluate(GameObject gameObject)
    {
        // Only the chosen branch is evaluated, so nodes on the other side run no test and write
        // nothing to AIData this pass.
        if (decision(gameObject))
        {
            if (children[0] != null)
                return children[0].evaluate(gameObject);//this is why we have the class double hierarchy and the constructor overloads, since we hit the end of the tree at the state we can't call evaluate on a state and instead just need to return it.
            return state[0];
        }
        else
        {
            if (children[1] != null)
                return children[1].evaluate(gameObject);
            return state[1];
        }
    }

    /// <summary>
    /// This is the same walk as evaluate, but it also appends each node's type and result, then the
    /// leaf state's type, one per line to trace.
    /// </summary>
    public State evaluateDebug(ref string trace, GameObject gameObject)
    {
        bool result = decision(gameObject);
        trace += GetType().ToString() + "   " + result + "\n";
        if (result)
        {
            if (children[0] != null)
            {
                return children[0].evaluateDebug(ref trace, gameObject);
            }
            trace += state[0].GetType().ToString() + "\n";
            return state[0];
        }
        else
        {
            if (children[1] != null)
            {
                return children[1].evaluateDebug(ref trace, gameObject);
            }
            trace += state[1].GetType().ToString() + "\n";
            return state[1];
        }
    }

    void initializeAIData()
    {
        // This goes through the setter, so the new dictionary replaces those of every child and
        // state built before this node.
        AIData = new Dictionary<AIData, object>();
        // Keys not added here, such as closestEnemyAI and closestEnemyPlayer, exist only after
        // some node writes them through the indexer.
        _AIData.Add(global::AIData.potentialTarget, null);
        _AIData.Add(global::AIData.target, null);
        _AIData.Add(global::AIData.isHuman, false);
        _AIData.Add(global::AIData.closestAlly, null);
        _AIData.Add(global::AIData.closestAllyAI, null);
        _AIData.Add(global::AIData.isTurning, false);
        _AIData.Add(global::AIData.hidingPlace, null);
        _AIData.Add(global::AIData.isRunning, false);
        _AIData.Add(global::AIData.panicNode, null);
    }

	/// <summary>
	/// Subclasses implement the test, and several also write results into AIData for nodes
	/// evaluated after them.
	/// </summary>
	protected abstract bool decision(GameObject gameObject);
}
