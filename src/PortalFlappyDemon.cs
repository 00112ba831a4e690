/// <summary>
/// Portal variant that always reports "FlappyDemon" as its target scene.
/// </summary>
public class PortalFlappyDemon : Portal
{
    public override string TargetScene { get { return "FlappyDemon"; } }
}
