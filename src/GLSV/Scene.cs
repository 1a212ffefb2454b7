/*
 * Turns a loaded COLLADA file into a model tree. LoadScene reads the file, and Build empties
 * SceneRoot and Meshes before refilling them. It adds up to eight SceneLight children first, then
 * one ColladaNode per root, built recursively. Each mesh model goes both into its node and into
 * the flat Meshes list. Drawing runs from Scene.DrawHead through SceneRoot and the nodes, each
 * applying its stored matrix, down to the mesh models, which bind each part's material and
 * texture. Copies rebuild from the kept file data, so they share the parsed data but get new
 * models.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// A COLLADA scene: its nodes under SceneRoot, one model per geometry instance, its lights.
    /// </summary>
    public class Scene : Model
    {
        /// <summary>
        /// Passed on to every node built, so copies can be built the same way.
        /// </summary>
        private readonly GLSV _engine;
        /// <summary>
        /// Created once in the constructor; Build only empties it, so a reference to SceneRoot held
        /// elsewhere stays valid across loads.
        /// </summary>
        private Node _sceneRoot;
        /// <summary>
        /// Holds the same instances that sit in the nodes, so changing a mesh here changes it where
        /// it is drawn.
        /// </summary>
        private List<Model> _meshes = new List<Model>();
        private Vector3d _rotation;
        /// <summary>
        /// Kept so that CopyModel can rebuild without reading the file again; it stays null until a
        /// load succeeds.
        /// </summary>
        private ColladaFile _file;

        public Scene(GLSV engine)
        {
            _engine = engine;
            _sceneRoot = new Node("SceneRoot", Vector3d.Zero, 0, new List<Model>(), engine);
            LoadMeshMaterial = true;
            LoadSceneLights = true;
        }

        /// <summary>Read the materials (colours, pictures) in LoadScene.</summary>
        public bool LoadMeshMaterial { get; set; }

        /// <summary>Read the lights in LoadScene.</summary>
        public bool LoadSceneLights { get; set; }

        public Node SceneRoot { get { return _sceneRoot; } }

        /// <summary>One model per geometry instance; its Position is an offset inside its node.</summary>
        public List<Model> Meshes { get { return _meshes; } }

        /// <summary>Euler degrees about the whole scene, on top of SceneRoot's own transform.</summary>
        public Vector3d Rotation { get { return _rotation; } set { _rotation = value; } }

        /// <summary>
        /// Reads a COLLADA 1.4 file (the path may use backslashes) into SceneRoot and Meshes.
        /// </summary>
        public void LoadScene(string path)
        {
            // If Load throws, Build never runs, and the previous tree and file stay as they were.
            Build(ColladaFile.Load(path, LoadMeshMaterial, LoadSceneLights));
        }

        private void Build(ColladaFile file)
        {
            _file = file;
            // Both are emptied first, so a second load replaces the previous scene instead of
            // adding to it.
            _sceneRoot.clear();
            _meshes.Clear();
            // Lights first, so that they are set before the meshes are drawn.
            for (int i = 0; i < file.Lights.Count && i < 8; i++)
                _sceneRoot.attachModel(new SceneLight(file.Lights[i], (int)LightName.Light0 + i));
            // The light loop above stops at eight and drops any further file lights. Light i uses
            // GL light Light0 + i, so the third light uses Light2. Roots are attached after the
            // lights.
            foreach (ColladaNodeData root in file.Roots)
                _sceneRoot.attachModel(BuildNode(root));
        }

        private Node BuildNode(ColladaNodeData data)
        {
            // The file's local matrix becomes the node's fixed matrix. The Node position and
            // rotation stay at their defaults.
            ColladaNode node = new ColladaNode(data.Id, data.Local, _engine);
            foreach (ColladaMesh mesh in data.Meshes)
            {
                ColladaMeshModel model = new ColladaMeshModel(mesh);
                node.attachModel(model);
                // The same instance goes into the node and into Meshes.
                _meshes.Add(model);
            }
            // Recursion depth follows the nesting in the file. Children are attached after the
            // node's meshes, so they are drawn after them.
            foreach (ColladaNodeData child in data.Children)
                node.attachModel(BuildNode(child));
            return node;
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            // Rotation is applied after the inherited transform, so it turns the whole scene
            // inside that frame, about its origin.
            Rotate(_rotation, _rotOrder);
            _sceneRoot.Draw();
            GL.PopMatrix();
        }

        /// <summary>
        /// Copies the flags and the transform, then rebuilds from the same parsed file. A scene
        /// that was never loaded copies to an empty SceneRoot.
        /// </summary>
        public override Model CopyModel()
        {
            Scene copy = new Scene(_engine);
            copy.LoadMeshMaterial = LoadMeshMaterial;
            copy.LoadSceneLights = LoadSceneLights;
            copy._position = _position;
            copy._eulerRotation = _eulerRotation;
            copy._center = _center;
            copy._scale = _scale;
            copy._rotation = _rotation;
            if (_file != null) copy.Build(_file);
            return copy;
        }
    }

    /// <summary>
    /// A COLLADA node: its models drawn inside its own matrix (after the Node transform, identity at load).
    /// </summary>
    public class ColladaNode : Node
    {
        private readonly Matrix4d _matrix;
        private readonly GLSV _engine;

        public ColladaNode(string id, Matrix4d matrix, GLSV engine)
            : base(id, Vector3d.Zero, 0, new List<Model>(), engine)
        {
            _matrix = matrix;
            _engine = engine;
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            // GL multiplies the current matrix by m, so vertices go through the file matrix first
            // and the Node transform second. The copy is needed because MultMatrix takes a ref and
            // _matrix is readonly.
            Matrix4d m = _matrix;
            GL.MultMatrix(ref m);
            foreach (Model model in Models.ToArray())
                model.Draw();
            GL.PopMatrix();
        }

        /// <summary>
        /// The file matrix is shared, while children are copied recursively.
        /// </summary>
        public override Model CopyModel()
        {
            ColladaNode copy = new ColladaNode(_id, _matrix, _engine);
            copy._position = _position;
            copy._eulerRotation = _eulerRotation;
            copy._center = _center;
            copy._scale = _scale;
            foreach (Model model in Models)
                copy.attachModel(model.CopyModel());
            return copy;
        }
    }

    /// <summary>
    /// The triangles of one geometry instance, with their materials and pictures.
    /// </summary>
    public class ColladaMeshModel : Model
    {
        private readonly ColladaMesh _mesh;
        /// <summary>
        /// One entry per part; index i matches mesh.Parts[i].
        /// </summary>
        private readonly Material[] _materials;
        private readonly Color[] _colors;

        public ColladaMeshModel(ColladaMesh mesh)
            : base(Vector3d.Zero, 0, true)
        {
            _mesh = mesh;
            _id = mesh.Id;
            _materials = new Material[mesh.Parts.Count];
            _colors = new Color[mesh.Parts.Count];
            for (int i = 0; i < mesh.Parts.Count; i++)
            {
                _materials[i] = new Material();
                _colors[i] = Color.White;
                ColladaMaterial m = mesh.Parts[i].Material;
                // A part without a material keeps a default Material and white.
                if (m == null) continue;
                _materials[i].Ambient = m.Ambient;
                _materials[i].Diffuse = m.Diffuse;
                _materials[i].Specular = m.Specular;
                // The diffuse array is RGBA and FromArgb takes alpha first, so diffuse (0.5, 1, 0,
                // 1) gives ARGB (255, 127, 255, 0).
                _colors[i] = Color.FromArgb(ToByte(m.Diffuse[3]), ToByte(m.Diffuse[0]), ToByte(m.Diffuse[1]), ToByte(m.Diffuse[2]));
            }
        }

        private static int ToByte(float f)
        {
            // Clamps to 0-1, then truncates: 1.2 gives 255, -0.1 gives 0 and 0.5 gives 127 (127.5
            // cut down).
            return (int)(Math.Max(0f, Math.Min(1f, f)) * 255);
        }

        public override void DrawHead()
        {
            GL.PushMatrix();
            ApplyTransform();
            for (int i = 0; i < _mesh.Parts.Count; i++)
            {
                ColladaTriangles part = _mesh.Parts[i];
                // Texture 0 is passed for a part without a material. Each part is bracketed by
                // BeginSurface and EndSurface in part order.
                BeginSurface(_colors[i], _materials[i], part.Material == null ? 0 : part.Material.TextureId);
                part.Draw();
                EndSurface();
            }
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            ColladaMeshModel copy = new ColladaMeshModel(_mesh);
            copy._position = _position;
            copy._eulerRotation = _eulerRotation;
            copy._center = _center;
            copy._scale = _scale;
            return copy;
        }
    }

    /// <summary>
    /// A COLLADA light as a GL light placed in the scene root's frame; directional and spot lights
    /// shine along their node's -Z.
    /// </summary>
    public class SceneLight : Light
    {
        private readonly ColladaLight _light;
        private readonly int _name;
        private readonly Vector3d _direction;

        /// <summary>
        /// The position is the origin of the light's transform. An ambient light puts its colour
        /// only in the ambient slot with black diffuse and specular; every other type does the
        /// reverse.
        /// </summary>
        public SceneLight(ColladaLight light, int lightName)
            : base(Vector3d.TransformPosition(Vector3d.Zero, light.Transform),
                   light.Type == "ambient" ? light.Color : new[] { 0f, 0f, 0f, 1f },
                   light.Type == "ambient" ? new[] { 0f, 0f, 0f, 1f } : light.Color,
                   light.Type == "ambient" ? new[] { 0f, 0f, 0f, 1f } : light.Color,
                   lightName)
        {
            _light = light;
            _name = lightName;
            // -Z is transformed as a direction, without translation, then normalised, giving the
            // way the light shines.
            _direction = Vector3d.Normalize(Vector3d.TransformVector(-Vector3d.UnitZ, light.Transform));
            // The cutoff is half the falloff angle, capped at 90: a falloff of 60 gives 30, and
            // 200 gives 90.
            if (light.Type == "spot") SpotCutOff = Math.Min(90f, light.FalloffAngle / 2);
        }

        public override void DrawHead()
        {
            base.DrawHead();
            LightName name = (LightName)_name;
            // A GL position with w = 0 is a direction pointing toward the light, so the shine
            // direction is negated. A spot light takes the shine direction as its spot direction
            // unchanged.
            if (_light.Type == "directional")
                GL.Light(name, LightParameter.Position, new float[] { (float)-_direction.X, (float)-_direction.Y, (float)-_direction.Z, 0f });
            else if (_light.Type == "spot")
                GL.Light(name, LightParameter.SpotDirection, new float[] { (float)_direction.X, (float)_direction.Y, (float)_direction.Z });
        }

        public override Model CopyModel()
        {
            // The copy shares the same COLLADA light data and GL light number.
            return new SceneLight(_light, _name);
        }
    }
}
