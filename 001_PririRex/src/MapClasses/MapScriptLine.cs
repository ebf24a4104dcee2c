using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace PririRex.MapClasses
{
    /// <summary>
    /// One map script line: words split on single spaces, the first word naming a MapComands value
    /// (any case), the rest read into the parameters DoScript takes for that command. For example
    /// "Monster gnome 400 300 True boss True 2", "AddItem flower 500 600 1",
    /// "SetDownExit guff2 100 900 600", "Mote 5 1 0.8 0.5 1".
    /// </summary>
    public class MapScriptLine
    {
        public MapComands Command;
        /// <summary>
        /// Every word of the line, the command word included, so sParam[1] is the first argument.
        /// </summary>
        public string[] sParam;
        public int iParam;
        public int iParam2;
        public float fParam;
        public float fParam2;
        public float fParam3;
        public float fParam4;
        public float fParam5;
        public Vector2 vParam;
        public Vector2 vParam2;
        public bool bParam;
        public bool bParam2;

        public MapScriptLine(string line)
        {
            sParam = line.Split(' ');
            // An unknown command word throws here, so a mistyped script fails when the map loads
            // instead of running as the default command.
            Command = (MapComands)Enum.Parse(typeof(MapComands), sParam[0], true);

            switch (Command)
            {
                case MapComands.Fog:
                case MapComands.Leaf:
                case MapComands.Snow:
                case MapComands.SetWaterLevel:
                case MapComands.SetGlowLevel:
                case MapComands.SetDownMinimum:
                    fParam = GetFloat(1);
                    break;

                case MapComands.Mote:
                    // level, then the red, green, blue and alpha of the motes
                    fParam = GetFloat(1);
                    fParam2 = GetFloat(2);
                    fParam3 = GetFloat(3);
                    fParam4 = GetFloat(4);
                    fParam5 = GetFloat(5);
                    break;

                case MapComands.Monster:
                case MapComands.AddLenny:
                    // type x y drop [name [sticky [dropRef]]]; DoScript reads the name from word 5
                    // and checks the word count before using the later ones.
                    vParam = GetVector(2);
                    bParam = GetBool(4);
                    if (sParam.Length > 6) bParam2 = GetBool(6);
                    if (sParam.Length > 7) iParam2 = GetInt(7);
                    break;

                case MapComands.MakeBucket:
                case MapComands.Wait:
                case MapComands.AddRandomDrops:
                case MapComands.SetParTime:
                    iParam = GetInt(1);
                    break;

                case MapComands.AddBucket:
                    // type x y drop
                    vParam = GetVector(2);
                    bParam = GetBool(4);
                    break;

                case MapComands.SetLeftExit:
                case MapComands.SetRightExit:
                    // destination [swap]
                    if (sParam.Length > 2) bParam = GetBool(2);
                    break;

                case MapComands.SetUpLeftExit:
                case MapComands.SetUpRightExit:
                    // destination x y [swap]
                    vParam = GetVector(2);
                    if (sParam.Length > 4) bParam = GetBool(4);
                    break;

                case MapComands.SetDownExit:
                    // destination leftX y rightX
                    vParam = GetVector(2);
                    fParam = GetFloat(4);
                    break;

                case MapComands.SetLeftEntrance:
                case MapComands.SetRightEntrance:
                case MapComands.SetIntroEntrance:
                case MapComands.SetDownEntrance:
                case MapComands.SetUpLeftEntrance:
                case MapComands.SetUpRightEntrance:
                    vParam = GetVector(1);
                    break;

                case MapComands.AddItem:
                    // kind x y, then the kind's own value: the fan flowers take only a flip, the
                    // others an int (flag, ledge, type, interval) and the shoot flower a flip after
                    // it.
                    vParam = GetVector(2);
                    if (sParam[1] == "fanflower" || sParam[1] == "updownfanflower")
                    {
                        if (sParam.Length > 4) bParam = GetBool(4);
                    }
                    else
                    {
                        if (sParam.Length > 4) iParam = GetInt(4);
                        if (sParam.Length > 5) bParam = GetBool(5);
                    }
                    break;

                case MapComands.AddViewable:
                case MapComands.AddInfoViewable:
                    // x y diary texture width height
                    vParam = GetVector(1);
                    bParam = GetBool(3);
                    iParam = GetInt(4);
                    vParam2 = GetVector(5);
                    break;

                case MapComands.SpawnCacheItem:
                    // cache slot x y
                    iParam = GetInt(1);
                    vParam = GetVector(2);
                    break;

                case MapComands.ActivateItem:
                    // item name, number
                    iParam = GetInt(2);
                    break;

                case MapComands.AddPlatform:
                    // kind path ledge speed userControlled
                    iParam = GetInt(2);
                    iParam2 = GetInt(3);
                    fParam = GetFloat(4);
                    bParam = GetBool(5);
                    break;
            }
        }

        // Numbers are written with a '.' whatever the machine's culture is.
        private float GetFloat(int word)
        {
            return Convert.ToSingle(sParam[word], CultureInfo.InvariantCulture);
        }

        private int GetInt(int word)
        {
            return Convert.ToInt32(sParam[word], CultureInfo.InvariantCulture);
        }

        private bool GetBool(int word)
        {
            return Convert.ToBoolean(sParam[word]);
        }

        private Vector2 GetVector(int word)
        {
            return new Vector2(GetFloat(word), GetFloat(word + 1));
        }
    }
}
