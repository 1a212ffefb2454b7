using System;
using System.Collections.Generic;
using System.IO;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// The engine's shader helper: compiles GLSL programs from files and holds the program that
    /// lights the shader models with the LightForShader lights of the scene.
    /// </summary>
    public class Shader
    {
        private const int MAX_LIGHTS = 4;

        private static bool _collecting;
        private static readonly List<LightForShader> _lights = new List<LightForShader>();
        private static readonly List<Vector3> _lightPositions = new List<Vector3>();

        private int _modelProgram;

        /// <summary>
        /// True while the scene is walked to collect the lights: shader models draw nothing then.
        /// </summary>
        internal static bool Collecting { get { return _collecting; } }

        /// <summary>
        /// The engine's own GLSL files: the shaders folder beside the engine's assembly.
        /// </summary>
        internal static string EngineFile(string name)
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(Shader).Assembly.CodeBase).LocalPath);
            return Path.Combine(dir, "shaders", name);
        }

        /// <summary>
        /// Compiles and links a program from a vertex and a fragment shader file.
        /// </summary>
        public int CreateProgram(string vertexPath, string fragmentPath)
        {
            int program = GL.CreateProgram();
            int vertex = Compile(ShaderType.VertexShader, vertexPath);
            int fragment = Compile(ShaderType.FragmentShader, fragmentPath);
            GL.AttachShader(program, vertex);
            GL.AttachShader(program, fragment);
            GL.LinkProgram(program);
            int linked;
            GL.GetProgram(program, GetProgramParameterName.LinkStatus, out linked);
            if (linked == 0)
                throw new Exception("Cannot link " + vertexPath + " and " + fragmentPath + ": " + GL.GetProgramInfoLog(program));
            GL.DeleteShader(vertex);
            GL.DeleteShader(fragment);
            return program;
        }

        private static int Compile(ShaderType type, string path)
        {
            int shader = GL.CreateShader(type);
            GL.ShaderSource(shader, File.ReadAllText(TextureManager.LocalPath(path)));
            GL.CompileShader(shader);
            int compiled;
            GL.GetShader(shader, ShaderParameter.CompileStatus, out compiled);
            if (compiled == 0)
                throw new Exception("Cannot compile " + path + ": " + GL.GetShaderInfoLog(shader));
            return shader;
        }

        /// <summary>
        /// Builds the program of the shader models (once).
        /// </summary>
        internal void BuildModelProgram()
        {
            if (_modelProgram == 0)
                _modelProgram = CreateProgram(EngineFile("model.vert"), EngineFile("model.frag"));
        }

        /// <summary>
        /// A LightForShader, drawn while collecting, hands its position in eye coordinates.
        /// </summary>
        internal static void AddLight(LightForShader light, Vector3 eyePosition)
        {
            if (_lights.Count >= MAX_LIGHTS) return;
            _lights.Add(light);
            _lightPositions.Add(eyePosition);
        }

        /// <summary>
        /// Collects the lights of the image being drawn: the scene is walked from the eye's view,
        /// writing nothing, and each LightForShader hands its position.
        /// </summary>
        private static void CollectLights(GLSV engine)
        {
            _lights.Clear();
            _lightPositions.Clear();
            bool depthTest = GL.IsEnabled(EnableCap.DepthTest);
            GL.UseProgram(0);
            GL.Disable(EnableCap.DepthTest);
            GL.ColorMask(false, false, false, false);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            Matrix4d view = engine.ViewMatrix(Model.DrawingEye);
            GL.LoadMatrix(ref view);
            _collecting = true;
            try
            {
                engine.RootNode.Draw();
            }
            finally
            {
                _collecting = false;
                GL.PopMatrix();
                GL.ColorMask(true, true, true, true);
                if (depthTest) GL.Enable(EnableCap.DepthTest);
            }
        }

        /// <summary>
        /// Starts drawing a shader model: a lit one first collects the scene's lights.
        /// </summary>
        internal void BeginModel(GLSV engine, bool lit)
        {
            if (lit) CollectLights(engine);
            GL.UseProgram(_modelProgram);
            if (_modelProgram == 0) return;
            GL.Uniform1(GL.GetUniformLocation(_modelProgram, "lit"), lit ? 1 : 0);
            GL.Uniform1(GL.GetUniformLocation(_modelProgram, "tex"), 0);
            int count = lit ? _lights.Count : 0;
            GL.Uniform1(GL.GetUniformLocation(_modelProgram, "lightCount"), count);
            if (count == 0) return;
            float[] pos = new float[count * 3], radius = new float[count];
            float[] colour = new float[count * 4], ambient = new float[count * 4];
            for (int i = 0; i < count; i++)
            {
                pos[i * 3] = _lightPositions[i].X;
                pos[i * 3 + 1] = _lightPositions[i].Y;
                pos[i * 3 + 2] = _lightPositions[i].Z;
                radius[i] = _lights[i].Radius;
                Array.Copy(_lights[i].DiffuseSpecular, 0, colour, i * 4, 4);
                Array.Copy(_lights[i].Ambient, 0, ambient, i * 4, 4);
            }
            GL.Uniform3(GL.GetUniformLocation(_modelProgram, "lightPosition"), count, pos);
            GL.Uniform1(GL.GetUniformLocation(_modelProgram, "lightRadius"), count, radius);
            GL.Uniform4(GL.GetUniformLocation(_modelProgram, "lightColor"), count, colour);
            GL.Uniform4(GL.GetUniformLocation(_modelProgram, "lightAmbient"), count, ambient);
        }

        /// <summary>
        /// Picture (0: none) of the surface about to be drawn; its colour is GL's current colour.
        /// </summary>
        internal void SetSurface(int texture)
        {
            GL.BindTexture(TextureTarget.Texture2D, texture);
            if (_modelProgram != 0)
                GL.Uniform1(GL.GetUniformLocation(_modelProgram, "useTexture"), texture > 0 ? 1 : 0);
        }

        internal void EndModel()
        {
            GL.UseProgram(0);
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }
    }
}
