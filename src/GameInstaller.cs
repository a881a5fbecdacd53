using UnityEngine;
using Zenject;

/// <summary>
/// Scene 1's installer: binds the two hero panels, the policy hook and the arrow under the ids that
/// GameManager's [Inject] members ask for.
/// </summary>
public class GameInstaller : MonoInstaller
{
    public RectTransform HeroMon;
    public RectTransform ThatMon;
    public RectTransform Gou;
    public RectTransform JianTou;

    public override void InstallBindings()
    {
        Container.Bind<RectTransform>().WithId("HeroMon").FromInstance(HeroMon);
        Container.Bind<RectTransform>().WithId("ThatMon").FromInstance(ThatMon);
        Container.Bind<RectTransform>().WithId("Gou").FromInstance(Gou);
        Container.Bind<RectTransform>().WithId("JianTou").FromInstance(JianTou);
    }
}
