// Textured 2D sprites, tinted by the vertex colour.
float4x4 WorldViewProj;
texture SpriteTexture;

sampler SpriteSampler = sampler_state
{
    Texture = <SpriteTexture>;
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

float4 PS(VertexOut input) : COLOR0
{
    return tex2D(SpriteSampler, input.TexCoord) * input.Color;
}

technique Sprite
{
    pass P0
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}
