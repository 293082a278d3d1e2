// Stands in for the ad network's IronSourcePlacement: the placement and reward of a rewarded video.
public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string _placementName, string _rewardName, int _rewardAmount)
    {
        placementName = _placementName;
        rewardName = _rewardName;
        rewardAmount = _rewardAmount;
    }

    public override string ToString()
    {
        return placementName + " : " + rewardAmount + " " + rewardName;
    }
}
