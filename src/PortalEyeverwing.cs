/// <summary>
/// Portal variant that always reports "Eyeverwing" as its target scene.
/// </summary>
public class PortalEyeverwing : Portal
{
    public override string TargetScene { get { return "Eyeverwing"; } }
}
