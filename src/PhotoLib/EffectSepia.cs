using System.Windows.Media;
using System.Windows.Media.Effects;


namespace PhotoLib
{
  public class EffectSepia : EffectBase
  {
    public EffectSepia() : base("Sepia") { }

    protected override Effect CreateSelf()
    {
      var result = new EffectSepiaImpl();
      // Here you could default to values that are different from ones in the source
      result.Color = Color.FromArgb(0xFF, 0x32, 0x1E, 0x00);
      return result;
    }
  }

}
