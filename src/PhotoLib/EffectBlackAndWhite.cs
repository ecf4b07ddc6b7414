/*
 * A Black and White effect whose WPF Effect is an EffectBlackAndWhiteImpl, created on first use.
 */
using System.Windows.Media.Effects;

namespace PhotoLib
{
    public class EffectBlackAndWhite : EffectBase
    {
        public EffectBlackAndWhite() : base("Black and White") { }

        protected override Effect CreateSelf()
        {
            return new EffectBlackAndWhiteImpl();
        }
    }
}
