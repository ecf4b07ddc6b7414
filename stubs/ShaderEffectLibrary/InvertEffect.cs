// Stand-in for ShaderEffectLibrary, an outside WPF effect library that no registry serves here.
// PhotoLib's ImageHelper.ProcessImage applies its InvertEffect for the effect "Invert".
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ShaderEffectLibrary
{
    /// <summary>
    /// Inverts the colour of its input and keeps alpha. WPF hands a shader premultiplied colour,
    /// so the inverse is alpha - rgb.
    /// </summary>
    public class InvertEffect : ShaderEffect
    {
        // ps_2_0 bytecode as DWORD tokens: there is no HLSL compiler for shader model 2 at hand.
        static readonly uint[] Tokens =
        {
            0xFFFF0200,                                     // ps_2_0
            0x0200001F, 0x80000000, 0xB0030000,             // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,             // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800, // texld r0, t0, s0
            0x03000002, 0x80070000, 0x80FF0000, 0x81E40000, // add r0.xyz, r0.w, -r0
            0x02000001, 0x800F0800, 0x80E40000,             // mov oC0, r0
            0x0000FFFF                                      // end
        };

        static readonly PixelShader Shader = LoadShader();

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(InvertEffect), 0);

        public InvertEffect()
        {
            PixelShader = Shader;
            UpdateShaderValue(InputProperty);
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        static PixelShader LoadShader()
        {
            var bytes = new byte[Tokens.Length * 4];
            Buffer.BlockCopy(Tokens, 0, bytes, 0, bytes.Length);
            var shader = new PixelShader();
            shader.SetStreamSource(new MemoryStream(bytes));
            // Frozen, so that effects made on any thread can share it.
            shader.Freeze();
            return shader;
        }
    }
}
