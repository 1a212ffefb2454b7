/*
 * Reads a COLLADA file into plain objects without needing a GL context. Load indexes every element
 * that has an id, finds the visual scene and walks its nodes recursively, composing each node's
 * transforms with its parent's world matrix. Each geometry instance becomes a ColladaMesh: its
 * triangles, polylist and polygons elements are resolved through their input streams and split
 * into fans of triangles. Materials are found through bind_material and cached by id, and light
 * instances go into Lights with their world matrix. Once the tree is built, Collect flattens every
 * mesh into Meshes, and only ColladaMaterial.TextureId touches GL, lazily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace GLSV
{
    /// <summary>
    /// Colours and picture of a COLLADA material's effect.
    /// </summary>
    public class ColladaMaterial
    {
        /// <summary>
        /// Default RGBA colours that ReadColor overwrites one component at a time, so a colour
        /// written with three numbers keeps alpha 1: "0.5 0.5 0.5" gives {0.5, 0.5, 0.5, 1}. The
        /// field initialisers give each material its own arrays.
        /// </summary>
        public float[] Ambient = { 0.2f, 0.2f, 0.2f, 1f };
        public float[] Diffuse = { 0.8f, 0.8f, 0.8f, 1f };
        public float[] Specular = { 0f, 0f, 0f, 1f };

        /// <summary>
        /// Full local path of the diffuse picture, or null.
        /// </summary>
        public string TexturePath;

        /// <summary>
        /// -1 means "not resolved yet" and is kept apart from 0, which means "no picture", so a
        /// material without a picture settles on 0 at its first read and is not looked up again.
        /// </summary>
        private int _textureId = -1;

        /// <summary>
        /// GL texture of TexturePath, loaded on first read (needs a current GL context); 0 without a picture.
        /// </summary>
        public int TextureId
        {
            get
            {
                // The first read resolves the texture and every later read returns the stored id.
                if (_textureId < 0)
                    _textureId = TexturePath == null ? 0 : TextureManager.Instance.LoadTexture(TexturePath);
                return _textureId;
            }
        }
    }

    /// <summary>
    /// One primitive element of a geometry, triangulated: three consecutive vertices make a triangle.
    /// </summary>
    public class ColladaTriangles
    {
        /// <summary>x, y, z per vertex.</summary>
        public float[] Positions;
        /// <summary>x, y, z per vertex, or null.</summary>
        public float[] Normals;
        /// <summary>s, t per vertex, or null.</summary>
        public float[] TexCoords;
        public ColladaMaterial Material;

        /// <summary>
        /// Example: 18 position floats give 6 vertices, which Draw sends as 2 triangles.
        /// </summary>
        public int VertexCount { get { return Positions.Length / 3; } }

        /// <summary>
        /// Sends the triangles to GL, with their normals and texture coordinates where they have them.
        /// </summary>
        public void Draw()
        {
            // Normal and texture coordinate are set before each Vertex3 because GL attaches the
            // current values to the next vertex. When an array is null, the value set earlier
            // stays current.
            GL.Begin(PrimitiveType.Triangles);
            for (int v = 0; v < VertexCount; v++)
            {
                if (Normals != null) GL.Normal3(Normals[v * 3], Normals[v * 3 + 1], Normals[v * 3 + 2]);
                if (TexCoords != null) GL.TexCoord2(TexCoords[v * 2], TexCoords[v * 2 + 1]);
                GL.Vertex3(Positions[v * 3], Positions[v * 3 + 1], Positions[v * 3 + 2]);
            }
            GL.End();
        }
    }

    /// <summary>
    /// One geometry instance: its parts and the world transform of its node (OpenTK row-vector convention).
    /// </summary>
    public class ColladaMesh
    {
        public string Id;
        /// <summary>
        /// Set by ReadInstance to node.Local * parentWorld, so a point is moved by its own node
        /// first and by its ancestors after.
        /// </summary>
        public Matrix4d Transform = Matrix4d.Identity;
        public List<ColladaTriangles> Parts = new List<ColladaTriangles>();
    }

    /// <summary>
    /// A light instance: its kind ("point", "directional", "spot", "ambient"), colour and world transform.
    /// </summary>
    public class ColladaLight
    {
        /// <summary>
        /// The local name of the first element under the light's technique_common.
        /// </summary>
        public string Type;
        public float[] Color = { 1f, 1f, 1f, 1f };
        /// <summary>
        /// Stays 180 when the light has no falloff_angle.
        /// </summary>
        public float FalloffAngle = 180f;
        public Matrix4d Transform = Matrix4d.Identity;
    }

    /// <summary>
    /// A visual-scene node: its own transform, its geometry instances and its child nodes.
    /// </summary>
    public class ColladaNodeData
    {
        public string Id;
        public Matrix4d Local = Matrix4d.Identity;
        public List<ColladaMesh> Meshes = new List<ColladaMesh>();
        public List<ColladaNodeData> Children = new List<ColladaNodeData>();
    }

    /// <summary>
    /// A COLLADA 1.4 file read into meshes, nodes and lights. Elements it does not know are skipped.
    /// </summary>
    public class ColladaFile
    {
        public List<ColladaNodeData> Roots = new List<ColladaNodeData>();
        /// <summary>Every geometry instance, depth-first: a node's own meshes, then its children's.</summary>
        public List<ColladaMesh> Meshes = new List<ColladaMesh>();
        public List<ColladaLight> Lights = new List<ColladaLight>();

        /// <summary>
        /// Maps each id attribute to its element. When two elements share an id, the later one in
        /// document order wins.
        /// </summary>
        private readonly Dictionary<string, XmlElement> _byId = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Cached by material id, so parts that share a material share one ColladaMaterial and load
        /// its texture once.
        /// </summary>
        private readonly Dictionary<string, ColladaMaterial> _materials = new Dictionary<string, ColladaMaterial>();
        private string _folder;
        private bool _loadMaterials;
        private bool _loadLights;

        /// <summary>
        /// Reads a .dae file; the path may use backslashes. Needs no GL context.
        /// </summary>
        public static ColladaFile Load(string path, bool loadMaterials, bool loadLights)
        {
            string file = Path.GetFullPath(TextureManager.LocalPath(path));
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            ColladaFile result = new ColladaFile();
            result._folder = Path.GetDirectoryName(file);
            result._loadMaterials = loadMaterials;
            result._loadLights = loadLights;
            // GetElementsByTagName("*") lists every element in document order, so the index is
            // complete before any url is followed.
            foreach (XmlElement e in doc.GetElementsByTagName("*"))
                if (e.HasAttribute("id")) result._byId[e.GetAttribute("id")] = e;

            // The visual scene named by scene/instance_visual_scene is used. When that element is
            // missing or its url does not resolve, the first visual_scene in the library is used
            // instead.
            XmlElement scene = Ref(result, Attr(Find(doc.DocumentElement, "scene", "instance_visual_scene"), "url"));
            if (scene == null) scene = Find(doc.DocumentElement, "library_visual_scenes", "visual_scene");
            if (scene != null)
                foreach (XmlElement n in Children(scene, "node"))
                    result.Roots.Add(result.ReadNode(n, Matrix4d.Identity));
            // Runs after every root is read, so Meshes lists a node's own meshes before its
            // children's, root by root.
            foreach (ColladaNodeData root in result.Roots)
                result.Collect(root);
            return result;
        }

        private void Collect(ColladaNodeData node)
        {
            Meshes.AddRange(node.Meshes);
            foreach (ColladaNodeData child in node.Children) Collect(child);
        }

        /// <summary>
        /// Only these four elements are composed into a node's Local matrix; any other child is not
        /// treated as a transform.
        /// </summary>
        private static readonly string[] TransformNames = { "matrix", "translate", "rotate", "scale" };

        private ColladaNodeData ReadNode(XmlElement e, Matrix4d parentWorld)
        {
            ColladaNodeData node = new ColladaNodeData { Id = e.GetAttribute("id") };
            // Transforms in document order: the last one applies to the points first.
            foreach (XmlNode x in e.ChildNodes)
            {
                XmlElement t = x as XmlElement;
                if (t == null || Array.IndexOf(TransformNames, t.LocalName) < 0) continue;
                // For rotate, v holds the axis and then the angle in degrees, which is converted
                // to radians below.
                double[] v = Numbers(t.InnerText);
                Matrix4d m;
                if (t.LocalName == "matrix")
                {
                    // COLLADA writes the matrix row-major for column vectors. Transposing it puts
                    // the translation (v[3], v[7], v[11]) into the bottom row, as OpenTK's
                    // row-vector form needs.
                    m = new Matrix4d(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7],
                                     v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15]);
                    m.Transpose();
                }
                else if (t.LocalName == "translate") m = Matrix4d.CreateTranslation(v[0], v[1], v[2]);
                else if (t.LocalName == "rotate")
                    m = Matrix4d.CreateFromAxisAngle(new Vector3d(v[0], v[1], v[2]), v[3] * Math.PI / 180.0);
                else m = Matrix4d.Scale(v[0], v[1], v[2]);
                // Each new transform is put in front, so the last one is applied to points first.
                // Example: translate 10 0 0 followed by scale 2 2 2 gives Local = S * T, and the
                // point (1, 0, 0) becomes (2, 0, 0) and then (12, 0, 0).
                node.Local = m * node.Local;
            }
            // The node's own transform is applied before its parent's world transform.
            Matrix4d world = node.Local * parentWorld;
            foreach (XmlNode x in e.ChildNodes)
            {
                XmlElement c = x as XmlElement;
                if (c == null) continue;
                // This second pass runs only after Local is complete, so children, geometry and
                // lights get the node's full transform even when a transform element comes after
                // them.
                if (c.LocalName == "node") node.Children.Add(ReadNode(c, world));
                else if (c.LocalName == "instance_geometry") node.Meshes.Add(ReadInstance(c, world));
                else if (c.LocalName == "instance_light" && _loadLights) ReadLight(Ref(this, Attr(c, "url")), world);
            }
            return node;
        }

        private ColladaMesh ReadInstance(XmlElement inst, Matrix4d world)
        {
            // The url must resolve, because geometry is used without a null check. Every instance
            // gets the node's world matrix.
            XmlElement geometry = Ref(this, Attr(inst, "url"));
            ColladaMesh mesh = new ColladaMesh { Id = geometry.GetAttribute("id"), Transform = world };
            // Maps each material symbol used by the geometry to a material id with its leading '#'
            // removed.
            Dictionary<string, string> bound = new Dictionary<string, string>();
            XmlElement common = Find(inst, "bind_material", "technique_common");
            if (common != null)
                foreach (XmlElement im in Children(common, "instance_material"))
                    bound[im.GetAttribute("symbol")] = im.GetAttribute("target").TrimStart('#');
            XmlElement m = Child(geometry, "mesh");
            // A geometry without a mesh element yields a mesh with no parts.
            if (m == null) return mesh;
            foreach (XmlNode x in m.ChildNodes)
            {
                XmlElement prim = x as XmlElement;
                // Primitive kinds other than these three, such as lines, are skipped.
                if (prim == null || (prim.LocalName != "triangles" && prim.LocalName != "polylist" && prim.LocalName != "polygons"))
                    continue;
                ColladaTriangles part = ReadPrimitive(prim);
                string symbol = prim.GetAttribute("material");
                string materialId;
                // A symbol with no binding is taken as the material id itself.
                if (!bound.TryGetValue(symbol, out materialId)) materialId = symbol;
                // Without material loading, Material stays null on every part.
                if (_loadMaterials) part.Material = ReadMaterial(materialId);
                mesh.Parts.Add(part);
            }
            return mesh;
        }

        /// <summary>
        /// One input stream: its values, components per item, and where its index sits in a vertex.
        /// </summary>
        private class Stream
        {
            /// <summary>
            /// Start is the accessor offset into Data, Stride the number of floats per item, and
            /// Offset the place of this stream's index within each vertex's index tuple.
            /// </summary>
            public double[] Data;
            public int Stride, Start, Offset;
        }

        private ColladaTriangles ReadPrimitive(XmlElement prim)
        {
            Stream pos = null, nor = null, tex = null;
            // Becomes the highest input offset plus one. Example: VERTEX at 0, NORMAL at 1 and
            // TEXCOORD at 2 give 3 indices per vertex in p.
            int indicesPerVertex = 1;
            foreach (XmlElement input in Children(prim, "input"))
            {
                int offset = int.Parse(input.GetAttribute("offset"), CultureInfo.InvariantCulture);
                indicesPerVertex = Math.Max(indicesPerVertex, offset + 1);
                string semantic = input.GetAttribute("semantic");
                XmlElement source = Ref(this, input.GetAttribute("source"));
                // The inputs inside a vertices element all share the VERTEX input's offset. For
                // normals and texture coordinates the first stream found is kept; a later POSITION
                // replaces an earlier one.
                if (semantic == "VERTEX")
                {
                    foreach (XmlElement vi in Children(source, "input"))
                    {
                        string s = vi.GetAttribute("semantic");
                        Stream stream = ReadSource(Ref(this, vi.GetAttribute("source")), offset);
                        if (s == "POSITION") pos = stream;
                        else if (s == "NORMAL" && nor == null) nor = stream;
                        else if (s == "TEXCOORD" && tex == null) tex = stream;
                    }
                }
                else if (semantic == "NORMAL" && nor == null) nor = ReadSource(source, offset);
                else if (semantic == "TEXCOORD" && tex == null) tex = ReadSource(source, offset);
            }

            // The index tuples of each triangle corner, polygons split into fans.
            List<int> corners = new List<int>();
            // With n = 3, Fan turns each group of three tuples into exactly one triangle.
            if (prim.LocalName == "triangles")
            {
                XmlElement p = Child(prim, "p");
                if (p != null) Fan(corners, Ints(p.InnerText), indicesPerVertex, 3);
            }
            else if (prim.LocalName == "polylist")
            {
                // vcount gives the vertex count of each polygon, and first counts the tuples used
                // so far. Example: vcount "4 3" gives triangles (0,1,2) and (0,2,3) from tuples 0
                // to 3, then one triangle from tuples 4 to 6.
                int[] vcount = Ints(Child(prim, "vcount").InnerText);
                int[] p = Ints(Child(prim, "p").InnerText);
                int first = 0;
                foreach (int n in vcount)
                {
                    int[] polygon = new int[n * indicesPerVertex];
                    Array.Copy(p, first * indicesPerVertex, polygon, 0, polygon.Length);
                    Fan(corners, polygon, indicesPerVertex, n);
                    first += n;
                }
            }
            else
            {
                // Each p element holds one polygon whose vertex count is its number of tuples.
                foreach (XmlElement pe in Children(prim, "p"))
                {
                    int[] p = Ints(pe.InnerText);
                    Fan(corners, p, indicesPerVertex, p.Length / indicesPerVertex);
                }
            }

            // A stream that is absent gives a null array, which Draw then skips.
            ColladaTriangles part = new ColladaTriangles();
            part.Positions = Gather(pos, corners, indicesPerVertex, 3);
            part.Normals = Gather(nor, corners, indicesPerVertex, 3);
            part.TexCoords = Gather(tex, corners, indicesPerVertex, 2);
            return part;
        }

        /// <summary>
        /// Appends the index tuples of the triangles of the polygons of n vertices in p, each split into a fan.
        /// </summary>
        private static void Fan(List<int> corners, int[] p, int indicesPerVertex, int n)
        {
            // Walks whole groups of n tuples. Each group yields n - 2 triangles around its first
            // vertex, so n = 5 gives (0,1,2), (0,2,3) and (0,3,4). A trailing group shorter than
            // n, or any n below 3, adds nothing.
            int vertices = p.Length / indicesPerVertex;
            for (int poly = 0; poly + n <= vertices; poly += n)
                for (int j = 1; j + 1 < n; j++)
                    foreach (int v in new[] { poly, poly + j, poly + j + 1 })
                        for (int k = 0; k < indicesPerVertex; k++)
                            corners.Add(p[v * indicesPerVertex + k]);
        }

        private static float[] Gather(Stream s, List<int> corners, int indicesPerVertex, int components)
        {
            if (s == null) return null;
            // For each corner, the item index is taken at s.Offset in that corner's tuple. Its
            // values start at Start + item * Stride. Example: Stride 3, Start 0 and item 7 read
            // floats 21 to 23; when components is less than Stride, the extra floats are skipped.
            int count = corners.Count / indicesPerVertex;
            float[] result = new float[count * components];
            for (int i = 0; i < count; i++)
            {
                int item = corners[i * indicesPerVertex + s.Offset];
                for (int k = 0; k < components; k++)
                    result[i * components + k] = (float)s.Data[s.Start + item * s.Stride + k];
            }
            return result;
        }

        private Stream ReadSource(XmlElement source, int offset)
        {
            // Without an accessor, Stride is 1 and Start is 0.
            Stream s = new Stream { Data = Numbers(Child(source, "float_array").InnerText), Stride = 1, Offset = offset };
            XmlElement accessor = Find(source, "technique_common", "accessor");
            if (accessor != null)
            {
                if (accessor.HasAttribute("stride")) s.Stride = int.Parse(accessor.GetAttribute("stride"), CultureInfo.InvariantCulture);
                if (accessor.HasAttribute("offset")) s.Start = int.Parse(accessor.GetAttribute("offset"), CultureInfo.InvariantCulture);
            }
            return s;
        }

        private ColladaMaterial ReadMaterial(string materialId)
        {
            ColladaMaterial material;
            // A material whose effect does not resolve returns null and is not cached, so it is
            // looked up again each time.
            if (_materials.TryGetValue(materialId, out material)) return material;
            XmlElement effect = Ref(this, Attr(Child(Id(materialId), "instance_effect"), "url"));
            if (effect == null) return null;
            material = new ColladaMaterial();
            XmlElement technique = Find(effect, "profile_COMMON", "technique");
            // The last element under technique other than extra or asset is taken as the shading
            // model.
            XmlElement shading = null;
            if (technique != null)
                foreach (XmlNode x in technique.ChildNodes)
                    if (x is XmlElement && x.LocalName != "extra" && x.LocalName != "asset") shading = (XmlElement)x;
            if (shading != null)
            {
                ReadColor(Child(shading, "ambient"), material.Ambient);
                ReadColor(Child(shading, "diffuse"), material.Diffuse);
                ReadColor(Child(shading, "specular"), material.Specular);
                // When diffuse holds a texture instead of a colour, Diffuse becomes opaque white
                // and TexturePath is set.
                XmlElement texture = Find(shading, "diffuse", "texture");
                if (texture != null)
                {
                    material.Diffuse = new[] { 1f, 1f, 1f, 1f };
                    material.TexturePath = ImagePath(effect, texture.GetAttribute("texture"));
                }
            }
            _materials[materialId] = material;
            return material;
        }

        private static void ReadColor(XmlElement e, float[] into)
        {
            // When the element or its color child is missing, the defaults stay. Numbers after the
            // fourth are ignored.
            XmlElement color = e == null ? null : Child(e, "color");
            if (color == null) return;
            double[] v = Numbers(color.InnerText);
            for (int i = 0; i < v.Length && i < 4; i++) into[i] = (float)v[i];
        }

        /// <summary>
        /// Follows sampler2D -> surface -> init_from -> image, or takes the name as an image id.
        /// </summary>
        private string ImagePath(XmlElement effect, string sampler)
        {
            // Every step allows null. If the sampler chain cannot be followed, the texture
            // attribute is used directly as an image id.
            string imageId = sampler;
            XmlElement samplerParam = Param(effect, sampler);
            XmlElement surfaceSid = samplerParam == null ? null : Find(samplerParam, "sampler2D", "source");
            XmlElement surfaceParam = surfaceSid == null ? null : Param(effect, surfaceSid.InnerText.Trim());
            XmlElement init = surfaceParam == null ? null : Find(surfaceParam, "surface", "init_from");
            if (init != null) imageId = init.InnerText.Trim();
            XmlElement file = Child(Id(imageId), "init_from");
            if (file == null) return null;
            string name = file.InnerText.Trim();
            if (name.StartsWith("file://")) name = name.Substring(7);
            name = TextureManager.LocalPath(Uri.UnescapeDataString(name));
            string full = Path.Combine(_folder, name);
            if (!File.Exists(full)) full = Path.Combine(_folder, Path.GetFileName(full));
            return full;
        }

        private static XmlElement Param(XmlElement effect, string sid)
        {
            // Searches every descendant of the effect and returns the first newparam whose sid
            // matches.
            foreach (XmlElement p in effect.GetElementsByTagName("*"))
                if (p.LocalName == "newparam" && p.GetAttribute("sid") == sid) return p;
            return null;
        }

        private void ReadLight(XmlElement light, Matrix4d world)
        {
            // Only the first element under technique_common becomes a light; a light without
            // technique_common adds nothing.
            XmlElement common = light == null ? null : Child(light, "technique_common");
            if (common == null) return;
            foreach (XmlNode x in common.ChildNodes)
            {
                XmlElement kind = x as XmlElement;
                if (kind == null) continue;
                ColladaLight l = new ColladaLight { Type = kind.LocalName, Transform = world };
                ReadColor(kind, l.Color);
                XmlElement falloff = Child(kind, "falloff_angle");
                // The first number of falloff_angle is used.
                if (falloff != null) l.FalloffAngle = (float)Numbers(falloff.InnerText)[0];
                Lights.Add(l);
                return;
            }
        }

        private XmlElement Id(string id)
        {
            XmlElement e;
            return id != null && _byId.TryGetValue(id, out e) ? e : null;
        }

        private static XmlElement Ref(ColladaFile file, string url)
        {
            // Only a leading '#' is removed, so the rest must equal an id in this document.
            return url == null ? null : file.Id(url.TrimStart('#'));
        }

        private static string Attr(XmlElement e, string name)
        {
            // Returns null for a missing attribute, while GetAttribute gives an empty string, so
            // Ref and Id can tell absent from empty.
            return e == null || !e.HasAttribute(name) ? null : e.GetAttribute(name);
        }

        private static XmlElement Child(XmlElement e, string name)
        {
            if (e == null) return null;
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement && n.LocalName == name) return (XmlElement)n;
            return null;
        }

        private static XmlElement Find(XmlElement e, params string[] names)
        {
            // A null at any step stays null, so any missing link in the chain gives null.
            foreach (string name in names) e = Child(e, name);
            return e;
        }

        /// <summary>
        /// Needs a non-null e. The listing is lazy, so an error shows only when it is enumerated.
        /// </summary>
        private static IEnumerable<XmlElement> Children(XmlElement e, string name)
        {
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement && n.LocalName == name) yield return (XmlElement)n;
        }

        private static readonly char[] Spaces = { ' ', '\t', '\r', '\n' };

        private static double[] Numbers(string text)
        {
            // Splits on whitespace and parses with the invariant culture, so "0.5" reads the same
            // in every locale. Empty text gives an empty array.
            string[] parts = text.Split(Spaces, StringSplitOptions.RemoveEmptyEntries);
            double[] v = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++) v[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
            return v;
        }

        private static int[] Ints(string text)
        {
            string[] parts = text.Split(Spaces, StringSplitOptions.RemoveEmptyEntries);
            int[] v = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) v[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
            return v;
        }
    }
}
