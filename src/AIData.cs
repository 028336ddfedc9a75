/// <summary>
/// Keys of the decision tree's shared blackboard, read and written by every Node and State.
/// </summary>
public enum AIData
{
    potentialTarget,
    target,
    isHuman,
    closestAlly,
    closestAllyAI,
    isTurning,
    hidingPlace,
    isRunning,
    panicNode,
    pathingNodes,
    closestEnemyAI,
    closestEnemyPlayer
}
