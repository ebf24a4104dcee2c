using System.IO;
using System.Text;

namespace Builder
{
    /// <summary>
    /// Writes the six effects under Content/fx as XNB files holding MonoGame MGFX effects for
    /// OpenGL. MonoGame's effect compiler needs Windows' DirectX compiler, which no machine here
    /// has, so each effect is one GLSL pixel shader written out in the layout that MonoGame's
    /// Effect reads. The vertex shader stays SpriteBatch's own, so a pixel shader gets its
    /// varyings: vFrontColor (the sprite colour) and vTexCoord0.
    /// </summary>
    static class EffectWriter
    {
        // The image is passed through as SpriteBatch's own shader would draw it.
        const string PassThrough = "gl_FragColor = c;";

        // Set by the game with an int (Game1.BlurStrength).
        const string IntPrefix = "int ";

        public static void Write(string gameDir, string outDir)
        {
            string dir = Path.Combine(outDir, "Content", "fx");
            Directory.CreateDirectory(dir);

            // Never applied by the game; it only has to load.
            WriteEffect(dir, "negative", new string[0], false, PassThrough);
            // Drawn while the game is paused.
            WriteEffect(dir, "pause", new string[0], false, PassThrough);
            // Drawn additively over the screen, so it adds black: no glow.
            WriteEffect(dir, "bloom", new[] { "a", "v" }, false,
                "gl_FragColor = vec4(vec3(keep), 1.0);");
            // Reads the refraction target that the game puts on texture slot 1.
            WriteEffect(dir, "filter", new[] { "burn", "saturation", "r", "g", "b", "brite" }, true,
                PassThrough);
            WriteEffect(dir, "water", new[] { "delta", "theta", "horizon" }, false, PassThrough);
            WriteEffect(dir, "blur", new[] { IntPrefix + "strength" }, false, PassThrough);
        }

        static void WriteEffect(string dir, string name, string[] parameters, bool readsSlot1, string output)
        {
            byte[] mgfx = Mgfx(Glsl(parameters.Length, readsSlot1, output), parameters);

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("XNBd"));   // DesktopGL
            w.Write((byte)5);           // XNB version
            w.Write((byte)0);           // not compressed
            w.Write(0);                 // file size, set below
            w.Write7BitEncodedInt(1);
            w.Write("Microsoft.Xna.Framework.Content.EffectReader");
            w.Write(0);                 // reader version
            w.Write7BitEncodedInt(0);   // shared resources
            w.Write7BitEncodedInt(1);   // the effect, read by reader 1
            w.Write(mgfx.Length);
            w.Write(mgfx);
            w.Seek(6, SeekOrigin.Begin);
            w.Write((int)stream.Length);

            File.WriteAllBytes(Path.Combine(dir, name + ".xnb"), stream.ToArray());
        }

        /// <summary>
        /// The pixel shader. Each parameter is one register of ps_uniforms_vec4, as MonoGame's
        /// compiler lays them out. keep sums the parameters (and slot 1) at a weight too small to
        /// change a pixel, so the GL compiler keeps them active and the game's values reach it.
        /// </summary>
        static string Glsl(int registers, bool readsSlot1, string output)
        {
            StringBuilder s = new StringBuilder();
            if (readsSlot1)
            {
                // The game sets GraphicsDevice.Textures[1] before applying the pass. A sampler
                // listed in the effect would be rebound from an effect parameter (null) on
                // Apply, so slot 1 is bound in the shader itself instead.
                s.Append("#version 130\n#extension GL_ARB_shading_language_420pack : require\n");
            }
            s.Append("#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n\n");
            if (registers > 0)
                s.Append("uniform vec4 ps_uniforms_vec4[" + registers + "];\n");
            s.Append("uniform sampler2D ps_s0;\n");
            if (readsSlot1)
                s.Append("layout(binding = 1) uniform sampler2D ps_s1;\n");
            s.Append("varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n\n");
            s.Append("void main()\n{\n");
            s.Append("\tvec4 c = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n");
            s.Append("\tfloat keep = 0.0;\n");
            for (int i = 0; i < registers; i++)
                s.Append("\tkeep += ps_uniforms_vec4[" + i + "].x;\n");
            if (readsSlot1)
                s.Append("\tkeep += texture2D(ps_s1, vTexCoord0.xy).x;\n");
            s.Append("\tkeep *= 1e-6;\n");
            s.Append("\tc.rgb += vec3(keep);\n");
            s.Append("\t" + output + "\n}\n");
            return s.ToString();
        }

        static byte[] Mgfx(string glsl, string[] parameters)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);

            // One constant buffer holding every parameter, one register each.
            if (parameters.Length > 0)
            {
                w.Write(1);
                w.Write("ps_uniforms_vec4");
                w.Write((short)(parameters.Length * 16));
                w.Write(parameters.Length);
                for (int i = 0; i < parameters.Length; i++)
                {
                    w.Write(i);             // parameter index
                    w.Write((ushort)(i * 16));
                }
            }
            else
            {
                w.Write(0);
            }

            // One shader: the pixel shader, reading slot 0 through the texture parameter that
            // follows the game's parameters.
            w.Write(1);
            w.Write(false);                 // pixel stage
            byte[] code = Encoding.ASCII.GetBytes(glsl);
            w.Write(code.Length);
            w.Write(code);
            w.Write((byte)1);               // samplers
            w.Write((byte)0);               // 2D
            w.Write((byte)0);               // texture slot
            w.Write((byte)0);               // sampler slot
            w.Write(false);                 // no sampler state of its own
            w.Write("ps_s0");
            w.Write((byte)parameters.Length);
            if (parameters.Length > 0)
            {
                w.Write((byte)1);
                w.Write((byte)0);
            }
            else
            {
                w.Write((byte)0);
            }
            w.Write((byte)0);               // vertex attributes

            w.Write(parameters.Length + 1);
            foreach (string parameter in parameters)
            {
                bool isInt = parameter.StartsWith(IntPrefix);
                w.Write((byte)0);           // scalar
                w.Write((byte)(isInt ? 2 : 3));     // Int32 or Single
                w.Write(isInt ? parameter.Substring(IntPrefix.Length) : parameter);
                w.Write("");                // semantic
                w.Write(0);                 // annotations
                w.Write((byte)1);           // rows
                w.Write((byte)1);           // columns
                w.Write(0);                 // elements
                w.Write(0);                 // members
                w.Write(0f);
            }
            w.Write((byte)3);               // object
            w.Write((byte)7);               // Texture2D
            w.Write("Texture");
            w.Write("");
            w.Write(0);
            w.Write((byte)0);
            w.Write((byte)0);
            w.Write(0);
            w.Write(0);

            w.Write(1);                     // techniques
            w.Write("Main");
            w.Write(0);
            w.Write(1);                     // passes
            w.Write("P0");
            w.Write(0);
            w.Write(-1);                    // no vertex shader: SpriteBatch's stays
            w.Write(0);                     // pixel shader
            w.Write(false);                 // blend, depth-stencil and rasterizer states
            w.Write(false);
            w.Write(false);

            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            byte[] body = stream.ToArray();

            // The header: signature, version 10, OpenGL profile, and a key that tells effects
            // apart in the device's effect cache.
            MemoryStream file = new MemoryStream();
            BinaryWriter h = new BinaryWriter(file);
            h.Write(Encoding.ASCII.GetBytes("MGFX"));
            h.Write((byte)10);
            h.Write((byte)0);
            h.Write(Fnv(body));
            h.Write(body);
            return file.ToArray();
        }

        static int Fnv(byte[] bytes)
        {
            uint hash = 2166136261;
            foreach (byte b in bytes)
                hash = (hash ^ b) * 16777619;
            return (int)hash;
        }
    }
}
