// Bitmap fonts packed into the channels of one texture: one technique per channel
// (A, R, G, B) and one (O) that draws the glyph's outline channel in the Border colour.
float4x4 WorldViewProj;
texture FontTexture;
float4 Border;

sampler FontSampler = sampler_state
{
    Texture = <FontTexture>;
};

struct VertexIn
{
    float4 Position : POSITION0;
    float4 Color : COLOR0;
    float2 TexCoord : TEXCOORD0;
};

struct VertexOut
{
    float4 Position : POSITION0;
    float4 Color : COLOR0;
    float2 TexCoord : TEXCOORD0;
};

VertexOut VS(VertexIn input)
{
    VertexOut output;
    output.Position = mul(input.Position, WorldViewProj);
    output.Color = input.Color;
    output.TexCoord = input.TexCoord;
    return output;
}

float4 Glyph(float4 _color, float _coverage)
{
    return float4(_color.rgb, _color.a * _coverage);
}

float4 PSA(VertexOut input) : COLOR0 { return Glyph(input.Color, tex2D(FontSampler, input.TexCoord).a); }
float4 PSR(VertexOut input) : COLOR0 { return Glyph(input.Color, tex2D(FontSampler, input.TexCoord).r); }
float4 PSG(VertexOut input) : COLOR0 { return Glyph(input.Color, tex2D(FontSampler, input.TexCoord).g); }
float4 PSB(VertexOut input) : COLOR0 { return Glyph(input.Color, tex2D(FontSampler, input.TexCoord).b); }

float4 PSO(VertexOut input) : COLOR0
{
    float4 texel = tex2D(FontSampler, input.TexCoord);
    // glyph in the alpha channel, outline in the red channel
    return lerp(Glyph(Border, texel.r), input.Color, texel.a);
}

technique FontA { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSA(); } }
technique FontR { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSR(); } }
technique FontG { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSG(); } }
technique FontB { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSB(); } }
technique FontO { pass P0 { VertexShader = compile vs_2_0 VS(); PixelShader = compile ps_2_0 PSO(); } }
