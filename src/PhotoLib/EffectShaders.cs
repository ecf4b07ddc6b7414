using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace PhotoLib
{
    /// <summary>
    /// The input's luminance in r, g and b; alpha is kept. Luminance is linear in the colour, so
    /// it stays right for the premultiplied colour that WPF hands the shader.
    /// </summary>
    public class EffectBlackAndWhiteImpl : ShaderEffect
    {
        static readonly PixelShader Shader = ShaderTokens.Load(
            0xFFFF0200,                                     // ps_2_0
            0x05000051, 0xA00F0000,                         // def c0, 0.299, 0.587, 0.114, 0
            0x3E991687, 0x3F1645A2, 0x3DE978D5, 0x00000000,
            0x0200001F, 0x80000000, 0xB0030000,             // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,             // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800, // texld r0, t0, s0
            0x03000008, 0x80070000, 0x80E40000, 0xA0E40000, // dp3 r0.xyz, r0, c0
            0x02000001, 0x800F0800, 0x80E40000,             // mov oC0, r0
            0x0000FFFF);                                    // end

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(EffectBlackAndWhiteImpl), 0);

        public EffectBlackAndWhiteImpl()
        {
            PixelShader = Shader;
            UpdateShaderValue(InputProperty);
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }
    }

    /// <summary>
    /// The input's luminance plus Color (constant c0) scaled by alpha, saturated; alpha is kept.
    /// </summary>
    public class EffectSepiaImpl : ShaderEffect
    {
        static readonly PixelShader Shader = ShaderTokens.Load(
            0xFFFF0200,                                     // ps_2_0
            0x05000051, 0xA00F0001,                         // def c1, 0.299, 0.587, 0.114, 0
            0x3E991687, 0x3F1645A2, 0x3DE978D5, 0x00000000,
            0x0200001F, 0x80000000, 0xB0030000,             // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,             // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800, // texld r0, t0, s0
            0x03000008, 0x80070001, 0x80E40000, 0xA0E40001, // dp3 r1.xyz, r0, c1
            0x04000004, 0x80170000, 0xA0E40000, 0x80FF0000, 0x80E40001, // mad_sat r0.xyz, c0, r0.w, r1
            0x02000001, 0x800F0800, 0x80E40000,             // mov oC0, r0
            0x0000FFFF);                                    // end

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(EffectSepiaImpl), 0);

        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(EffectSepiaImpl),
                new UIPropertyMetadata(Colors.Black, PixelShaderConstantCallback(0)));

        public EffectSepiaImpl()
        {
            PixelShader = Shader;
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(ColorProperty);
        }

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }

    /// <summary>
    /// The effects' ps_2_0 bytecode is held as DWORD tokens: there is no HLSL compiler for shader
    /// model 2 at hand.
    /// </summary>
    static class ShaderTokens
    {
        public static PixelShader Load(params uint[] tokens)
        {
            var bytes = new byte[tokens.Length * 4];
            Buffer.BlockCopy(tokens, 0, bytes, 0, bytes.Length);
            var shader = new PixelShader();
            shader.SetStreamSource(new MemoryStream(bytes));
            // Frozen, so that effects made on any thread can share it.
            shader.Freeze();
            return shader;
        }
    }
}
