#version 120
// Shader models: GL's colour times the picture, lit by up to 4 point lights (eye space) that
// reach as far as their radius.
const int MAX_LIGHTS = 4;
uniform sampler2D tex;
uniform bool useTexture;
uniform bool lit;
uniform int lightCount;
uniform vec3 lightPosition[MAX_LIGHTS];
uniform float lightRadius[MAX_LIGHTS];
uniform vec4 lightColor[MAX_LIGHTS];
uniform vec4 lightAmbient[MAX_LIGHTS];
varying vec3 position;
varying vec3 normal;

void main()
{
    vec4 base = gl_Color;
    if (useTexture) base *= texture2D(tex, gl_TexCoord[0].st);
    if (!lit)
    {
        gl_FragColor = base;
        return;
    }
    vec3 n = normalize(normal);
    vec3 toEye = normalize(-position);
    vec3 sum = vec3(0.0);
    for (int i = 0; i < MAX_LIGHTS; i++)
    {
        if (i >= lightCount) break;
        vec3 l = lightPosition[i] - position;
        float d = length(l);
        l /= d;
        float reach = clamp(1.0 - (d * d) / (lightRadius[i] * lightRadius[i]), 0.0, 1.0);
        float diffuse = max(dot(n, l), 0.0);
        float specular = pow(max(dot(n, normalize(l + toEye)), 0.0), 32.0);
        sum += 0.2 * lightAmbient[i].rgb * base.rgb;
        sum += reach * lightColor[i].rgb * (diffuse * base.rgb + 0.5 * specular);
    }
    gl_FragColor = vec4(sum, base.a);
}
