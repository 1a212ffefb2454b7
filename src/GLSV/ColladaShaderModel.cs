/*
 * Draws the meshes of a COLLADA file through the engine's shader. The constructor loads the file
 * with materials but without lights. DrawHead applies the model transform, brackets every mesh in
 * BeginModel and EndModel, pushes each mesh's world matrix, and sets each part's colour and
 * texture before drawing it. Copies share the loaded file, so geometry and textures load once.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// The meshes of a COLLADA file drawn through the engine's shader, lit by the LightForShader lights.
    /// </summary>
    public class ColladaShaderModel : Model
    {
        private readonly ColladaFile _file;
        private readonly GLSV _engine;

        public ColladaShaderModel(string id, Vector3d position, Vector3d scale, int layer, string folder, string file, GLSV engine)
            : base(position, layer, true)
        {
            _id = id;
            _scale = scale;
            _engine = engine;
            // folder and file are joined as they stand, so folder must end with a separator.
            _file = ColladaFile.Load(folder + file, true, false);
        }

        /// <summary>
        /// A copy of source, sharing its meshes.
        /// </summary>
        public ColladaShaderModel(ColladaShaderModel source, string id)
            : base(source._position, source._layer, true)
        {
            _id = id;
            _center = source._center;
            _eulerRotation = source._eulerRotation;
            _rotOrder = source._rotOrder;
            _scale = source._scale;
            _visibleLeftEye = source._visibleLeftEye;
            _visibleRightEye = source._visibleRightEye;
            _engine = source._engine;
            _file = source._file;
        }

        public override void DrawHead()
        {
            if (Shader.Collecting) return;
            GL.PushMatrix();
            ApplyTransform();
            _engine.Shader.BeginModel(_engine, true);
            foreach (ColladaMesh mesh in _file.Meshes)
            {
                GL.PushMatrix();
                Matrix4d transform = mesh.Transform;
                GL.MultMatrix(ref transform);
                foreach (ColladaTriangles part in mesh.Parts)
                {
                    if (part.Material == null) GL.Color4(1f, 1f, 1f, 1f);
                    else GL.Color4(part.Material.Diffuse);
                    // Reading TextureId here loads the picture on the first draw. Parts without a
                    // material or picture pass 0.
                    _engine.Shader.SetSurface(part.Material == null ? 0 : part.Material.TextureId);
                    part.Draw();
                }
                GL.PopMatrix();
            }
            _engine.Shader.EndModel();
            GL.PopMatrix();
        }

        public override Model CopyModel()
        {
            return new ColladaShaderModel(this, _id);
        }
    }
}
