// Stand-in of DOTween's DG.Tweening.Core and DG.Tweening.Plugins.Options namespaces, for running this project without it.
namespace DG.Tweening.Core
{
    /// <summary>Reads the value a tween of DOTween.To starts from.</summary>
    public delegate T DOGetter<out T>();
    /// <summary>Receives each value a tween of DOTween.To computes.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Only here so that `using DG.Tweening.Plugins.Options;` compiles; src names no options type.</summary>
    internal struct FloatOptions { }
}
