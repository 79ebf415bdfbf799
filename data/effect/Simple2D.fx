// Untextured 2D primitives: position and vertex colour.
float4x4 WorldViewProj;

struct VertexIn
{
    float4 Position : POSITION0;
    float4 Color : COLOR0;
};

struct VertexOut
{
    float4 Position : POSITION0;
    float4 Color : COLOR0;
};

VertexOut VS(VertexIn input)
{
    VertexOut output;
    output.Position = mul(input.Position, WorldViewProj);
    output.Color = input.Color;
    return output;
}

float4 PS(VertexOut input) : COLOR0
{
    return input.Color;
}

technique Simple2D
{
    pass P0
    {
        VertexShader = compile vs_2_0 VS();
        PixelShader = compile ps_2_0 PS();
    }
}
