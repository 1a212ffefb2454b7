/*
 * Tests COLLADA loading through Scene. A small document and a green 4 x 4 texture are written to a
 * temp folder, loaded into a Scene scaled by 15, drawn, and checked by sampling the pixels where
 * chosen mesh points land. In the document, one geometry has a polylist, a square and a triangle
 * under material symbol A, bound to a red effect. It also has a triangle under symbol B, bound to
 * a textured effect. The geometry sits in node b, scaled by 2, inside node a, moved and turned,
 * which also holds a point light. The last test drives the MeshesCollada window instead of
 * building a scene.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using Xunit;

namespace GLSVengine.Tests
{
    /// <summary>
    /// COLLADA scenes (job 12, and the meshes behind Starting's duck), drawn as the windows draw them.
    /// </summary>
    public class ColladaTests : GlTest
    {
        /// <summary>
        /// Polylist "0 1 2 3" is the unit square from (0, 0) to (1, 1), "1 4 2" the triangle (1,
        /// 0), (2, 0), (1, 1), and "5 6 7" the triangle (0, 2), (1, 2), (0, 3). The unknown element
        /// and the exporter's extra technique must be passed over without failing the load.
        /// </summary>
        private const string Dae =
            "<COLLADA xmlns='http://www.collada.org/2005/11/COLLADASchema' version='1.4.1'>" +
            "<library_images><image id='img'><init_from>pic.png</init_from></image></library_images>" +
            "<library_lights><light id='lamp'><technique_common><point><color>1 1 1</color></point></technique_common></light></library_lights>" +
            "<library_effects><effect id='red'><profile_COMMON><technique sid='t'><phong><diffuse><color>1 0 0 1</color></diffuse></phong></technique></profile_COMMON></effect>" +
            "<effect id='tex'><profile_COMMON><newparam sid='s'><surface type='2D'><init_from>img</init_from></surface></newparam>" +
            "<newparam sid='smp'><sampler2D><source>s</source></sampler2D></newparam>" +
            "<technique sid='t'><lambert><diffuse><texture texture='smp' texcoord='c'/></diffuse></lambert></technique></profile_COMMON></effect></library_effects>" +
            "<library_materials><material id='m-red'><instance_effect url='#red'/></material><material id='m-tex'><instance_effect url='#tex'/></material></library_materials>" +
            "<library_geometries><geometry id='g'><mesh>" +
            "<source id='pos'><float_array id='pa' count='24'>0 0 0 1 0 0 1 1 0 0 1 0 2 0 0 0 2 0 1 2 0 0 3 0</float_array>" +
            "<technique_common><accessor source='#pa' count='8' stride='3'/></technique_common></source>" +
            "<vertices id='v'><input semantic='POSITION' source='#pos'/></vertices>" +
            "<polylist count='2' material='A'><input semantic='VERTEX' source='#v' offset='0'/><vcount>4 3</vcount><p>0 1 2 3 1 4 2</p></polylist>" +
            "<triangles count='1' material='B'><input semantic='VERTEX' source='#v' offset='0'/><p>5 6 7</p></triangles>" +
            "<unknown_thing><p>7</p></unknown_thing></mesh></geometry></library_geometries>" +
            "<library_visual_scenes><visual_scene id='vs'>" +
            "<node id='a'><translate>10 0 0</translate><rotate>0 0 1 90</rotate><extra><technique profile='exporter'>frozen pivot</technique></extra>" +
            "<node id='b'><scale>2 2 2</scale><instance_geometry url='#g'><bind_material><technique_common>" +
            "<instance_material symbol='A' target='#m-red'/><instance_material symbol='B' target='#m-tex'/></technique_common></bind_material></instance_geometry></node>" +
            "<instance_light url='#lamp'/></node></visual_scene></library_visual_scenes>" +
            "<scene><instance_visual_scene url='#vs'/></scene></COLLADA>";

        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "glsv-collada-tests");

        /// <summary>
        /// Loads the file into a Scene scaled by 15 and adds it to the engine.
        /// </summary>
        private Scene Load(bool materials, bool lights)
        {
            // Both files are rewritten for every load, and pic.png is the name that the document's
            // init_from refers to.
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "t.dae"), Dae);
            using (Bitmap green = new Bitmap(4, 4))
            {
                using (Graphics g = Graphics.FromImage(green)) g.Clear(Color.Lime);
                green.Save(Path.Combine(Folder, "pic.png"));
            }
            Scene scene = new Scene(_engine);
            scene.LoadMeshMaterial = materials;
            scene.LoadSceneLights = lights;
            // The path is given in the backslash form the windows use.
            scene.LoadScene(Folder.Replace('/', '\\') + "\\t.dae");
            // The scale is applied after loading, on the whole scene.
            scene.Scale = new Vector3d(15, 15, 15);
            _engine.AddSceneObject(scene);
            return scene;
        }

        /// <summary>
        /// Colour drawn where the mesh's point (x, y) lands: scaled by 2, turned 90 degrees about Z,
        /// moved 10 along X, then scaled by 15, on the display plane.
        /// </summary>
        private static byte[] At(double x, double y)
        {
            // Worked through: (x, y) scaled by 2 is (2x, 2y), turned 90 degrees about Z is (-2y,
            // 2x), moved 10 along X is (10 - 2y, 2x), then times 15. At(0.5, 0.5) gives (135, 15)
            // mm, mapped at W / 475 pixels per mm across and H / 295 up.
            double wx = 15 * (10 - 2 * y), wy = 15 * 2 * x;
            return Pixel((int)(W / 2 + wx * W / 475), (int)(H / 2 + wy * H / 295));
        }

        [Fact]
        public void LoadSceneDrawsPolylistsAndTrianglesInPlaceWithTheirMaterialsAndLights()
        {
            OnGl(() =>
            {
                Scene scene = Load(true, true);
                // The mesh keeps a zero Position, and the node transforms apply when it is drawn.
                // The light takes node a's translation.
                Assert.Equal(Vector3d.Zero, Assert.Single(scene.Meshes).Position);
                Light light = Assert.Single(scene.SceneRoot.Models.OfType<Light>());
                Assert.Equal(new Vector3d(10, 0, 0), light.Position);

                _engine.DrawScene();
                // (0.5, 0.5) is in the square and (1.3, 0.3) in the first triangle (1.3 + 0.3 <=
                // 2), both red. (0.3, 2.3) is in the textured triangle, green. (1.5, 1.5) lies in
                // no polygon and shows the black background.
                Assert.Equal(new byte[] { 255, 0, 0 }, At(0.5, 0.5));
                Assert.Equal(new byte[] { 255, 0, 0 }, At(1.3, 0.3));
                Assert.Equal(new byte[] { 0, 255, 0 }, At(0.3, 2.3));
                Assert.Equal(new byte[] { 0, 0, 0 }, At(1.5, 1.5));
            });
        }

        [Fact]
        public void WithoutMaterialsAndLightsTheMeshIsWhiteAndUnlit()
        {
            OnGl(() =>
            {
                Scene scene = Load(false, false);
                Assert.Empty(scene.SceneRoot.Models.OfType<Light>());
                _engine.DrawScene();
                // Without materials, the red and the textured faces both come out plain white.
                Assert.Equal(new byte[] { 255, 255, 255 }, At(0.5, 0.5));
                Assert.Equal(new byte[] { 255, 255, 255 }, At(0.3, 2.3));
            });
        }

        [Fact]
        public void MeshesColladaF2ScattersTheMeshesAndMovesThemBack()
        {
            using (WindowDriver w = WindowDriver.Open(() => new MeshesCollada()))
            {
                w.Frame();
                w.Key(Keys.F2);
                // Field reads the window's private members by name: the loaded scene and each
                // mesh's home position.
                Scene scene = (Scene)w.Field("scene");
                List<Vector3d> home = (List<Vector3d>)w.Field("finPos");
                Assert.NotEmpty(scene.Meshes);
                // After F2, the first mesh must stand away from its home.
                Assert.NotEqual(home[0], scene.Meshes[0].Position);

                // 700 direct calls of the drawing routine must carry every mesh back to within 0.2
                // of its home.
                for (int i = 0; i < 700; i++) w.Call("Dibuja");

                for (int i = 0; i < home.Count; i++)
                    Assert.True((scene.Meshes[i].Position - home[i]).Length < 0.2, scene.Meshes[i].Position.ToString());
                byte[] frame = w.Frame();
                // The check passes if any pixel's first byte is below 128, looking at 4 bytes per
                // pixel.
                Assert.Contains(Enumerable.Range(0, frame.Length / 4), i => frame[i * 4] < 128);
            }
        }
    }
}
