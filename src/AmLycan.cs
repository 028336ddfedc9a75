/*
 * Decision node that reports lycan form when the character's human GameObject is inactive in the
 * hierarchy. It also records that flag as isHuman in the shared AIData for later nodes.
 */
using UnityEngine;

public class AmLycan : Node
{
    public AmLycan(Node trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmLycan(Node trueChild, State falseChild) : base(trueChild, falseChild) { }
    public AmLycan(State trueChild, Node falseChild) : base(trueChild, falseChild) { }
    public AmLycan(State trueChild, State falseChild) : base(trueChild, falseChild) { }

    protected override bool decision(GameObject gameObject)
    {
        bool humanGameObjectActive = gameObject.GetComponent<Character>().HumanGameObject.activeInHierarchy;
        // This is written before returning, so nodes evaluated after this one in the same pass see
        // the current form.
        AIData[global::AIData.isHuman] = humanGameObjectActive; // false = I'm lycan
        return !humanGameObjectActive;
    }

}
