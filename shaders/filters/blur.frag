#version 120
// 5x5 box blur.
uniform sampler2D colorTexture;
uniform vec2 texelSize;
varying vec2 uv;

void main()
{
    vec4 sum = vec4(0.0);
    for (int x = -2; x <= 2; x++)
        for (int y = -2; y <= 2; y++)
            sum += texture2D(colorTexture, uv + vec2(x, y) * texelSize * 1.5);
    gl_FragColor = sum / 25.0;
}
