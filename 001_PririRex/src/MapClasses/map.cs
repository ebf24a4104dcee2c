/*
 * Holds one playable level and everything tied to it: segment artwork definitions read from text
 * files, three layers of placed segments, a grid of 64-pixel collision cells, ledges, paths,
 * script lines and the level's transition exits. Read loads a binary map file and then calls Reset
 * to size every array from the header, and Write saves the same layout. Each game frame Update
 * checks the exits, runs the map script, spawns weather and segment particles and counts down key
 * timers, while Draw renders the background and the layers with parallax. When a fade-out ends,
 * ClearMapData loads the destination map and resets per-level counters. BlockStateFlags is shared
 * state: animation events, key timers and AlterBlockState change it, and CheckCol reads it to
 * decide which cells block.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.ItemClasses;
using PririRex.CharClasses;
using PririRex.Particles;

namespace PririRex.MapClasses
{
    /// <summary>
    /// One instance stands for the level currently loaded; loading another level refills the same
    /// object instead of creating a new one.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Indexes both BackgroundTexInfo and the mapBackTex array handed to Draw, so it must stay
        /// below 5.
        /// </summary>
        public int CurrentBackTexture = 0;
        public BackgroundTex[] BackgroundTexInfo = new BackgroundTex[5];
        /// <summary>
        /// Fade-in progress: ClearMapData sets it to 1.1 and Update lowers it by three per second,
        /// so it reaches zero after about 0.37 seconds.
        /// </summary>
        public float transInFrame = 0.0f;
        /// <summary>
        /// Fade-out progress: CheckTransitions sets it to exactly 1.0, and Update lowers it by
        /// three per second until it reaches zero and the next map loads.
        /// </summary>
        public float transOutFrame = 0.0f;
        /// <summary>
        /// Destination map names indexed by (int)TransitionDirection; an empty string means that
        /// exit is closed.
        /// </summary>
        public string[] TransitionDestination = { "", "", "", "", "", "" };
        /// <summary>
        /// Plain left and right exits only fire while the player's Y is greater than this value, so
        /// zero allows any height below the top edge.
        /// </summary>
        public float exitDownMinimum = 0;
        /// <summary>
        /// When set, these four flags remap the arrival direction in ClearMapData; they are cleared
        /// there after use.
        /// </summary>
        public bool leftUpToDown = false;
        public bool leftDownToUp = false;
        public bool RightUpToDown = false;
        public bool RightDownToUp = false;
        /// <summary>
        /// Indexed by collision cell value in CheckCol. Cells 2 to 6 and 9 to 15 open when their
        /// flag is true, and cells 7 and 8 open when it is false.
        /// </summary>
        public bool[] BlockStateFlags = new bool[24];
        public float[] moteRGBA = { 1.0f, 1.0f, 1.0f, 1.0f };
        /// <summary>
        /// Width and height in 64-pixel grid cells; floats because they are saved with Write and
        /// read back with ReadSingle.
        /// </summary>
        public float xSize = 20;
        public float ySize = 20;
        /// <summary>
        /// Slot count for each of the three segment layers; Reset sizes mapSeg from it.
        /// </summary>
        public int SegmentsPerLayer = 64;
        public int NumberOfLedges = 16;
        public int NumberOfMapPaths = 8;
        private string[] scripts = new string[128];
        private string path = "maps.msf";
        /// <summary>
        /// These exit markers count as unset while a component is zero; CheckTransitions then falls
        /// back to the plain left, right or no down exit.
        /// </summary>
        public Vector2 SetUpRightVector = new Vector2(0, 0);
        public Vector2 SetUpLeftVector = new Vector2(0, 0);
        public Vector2 SetDownYAndLetfX = new Vector2(0, 0);
        public float SetDownRightX = 0;
        /// <summary>
        /// Spawn rate for weather particles, roughly this many per second per active type, and a
        /// tenth of the pre-populated count.
        /// </summary>
        public float ParticleLevel = 10;
        public float Water = 0;
        private bool prepopulationDone = false;
        private SegmentDefinition[] segDef;
        private AnimatedMapSegment[] AnimSegDef;
        /// <summary>
        /// Indexed [layer, slot] with three layers; a null slot is free for AddSeg and is saved as
        /// -1.
        /// </summary>
        private MapSegment[,] mapSeg;
        /// <summary>
        /// Collision values indexed [cellX, cellY], each cell covering 64 by 64 pixels.
        /// </summary>
        private int[,] col;
        public MapScript mapScript;
        /// <summary>
        /// Replaced in Reset by the array Game1.Characters refers to at that time, so clearing its
        /// entries clears the game's characters.
        /// </summary>
        private Character[] c = new Character[24];
        private MapPath[] mapPaths;
        private Ledge[] ledges;
        public string FliterType = "";
        public bool Fog;
        public bool SmallLeaf;
        public bool Mote;
        public bool Snow;
        public bool HellMotes;
        private float HellMotesLevel;
        public int ScoreMultiplier = 1;
        public string ScoreMultiplierString = "1";
        public int ThingsToDestroy = 0;
        public int ThingsDestroyed = 0;
        private bool EverythingDestroyed = false;
        public MapFlags GlobalFlags;
        public Bucket Bucket;
        /// <summary>
        /// pFrame keeps the previous frame's clock so Update can spot when frame * rate crosses a
        /// whole number.
        /// </summary>
        protected float pFrame;
        protected float frame;
        public TransitionDirection TransDir;
        /// <summary>
        /// Map size in pixels, set in Reset as cells times 64; a 20 by 20 map gives 1280 by 1280.
        /// </summary>
        private float xPixels;
        private float yPixels;
        /// <summary>
        /// Cycles 0, 1, 2, 3 with one step per Update, picking which of four hit offsets player-hit
        /// segments use.
        /// </summary>
        private int HitCounter = 0;
        /// <summary>
        /// Layer indices: LAYER_BACK starts a full draw in Draw, and only LAYER_MAP segments
        /// produce particles in Update.
        /// </summary>
        private int LAYER_BACK = 0;
        private int LAYER_MAP = 1;
        /// <summary>
        /// Scratch offset reused by every player-hit segment in the same Update.
        /// </summary>
        private Vector2 MoveableHitLoc = Vector2.Zero;
        public string Name = "Guff Map";
        public int ParTime = 10;
        public float CurrentTime = 0;
        /// <summary>
        /// Seconds left on each coloured key; when one runs out, Update clears the block flag that
        /// key opened.
        /// </summary>
        public float RedKeyTimer = 0;
        public float YellowKeyTimer = 0;
        public float BlueKeyTimer = 0;

        /// <summary>
        /// Returns the live array, so writing into it changes the loaded map.
        /// </summary>
        public MapSegment[,] Segments
        {
            get
            {
                return mapSeg;
            }
        }
        public MapPath[] MapPaths
        {
            get
            {
                return mapPaths;
            }
        }
        public int[,] Grid
        {
            get
            {
                return col;
            }
        }
        /// <summary>
        /// Write and Read both loop over ledges.Length, so a replaced array changes how many ledges
        /// get saved.
        /// </summary>
        public Ledge[] Ledges
        {
            get
            {
                return ledges;
            }
            set
            {
                ledges = value;
            }
        }
        /// <summary>
        /// Read stores each loaded script string here so Write can save it back; Reset fills every
        /// entry with an empty string.
        /// </summary>
        public string[] Scripts
        {
            get
            {
                return scripts;
            }
            set
            {
                scripts = value;
            }
        }
        /// <summary>
        /// Base name of the map file without folder or extension; Read and Write build "data/maps/"
        /// + path + ".pmp" from it.
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        /// <summary>
        /// Reset runs with the field defaults (20 by 20 cells, 64 segments per layer, 16 ledges, 8
        /// paths), so a new Map already has allocated arrays and loaded definitions.
        /// </summary>
        public Map()
        {
            Reset();
        }
        /// <summary>
        /// Parses data/maps.msf into segDef. After a skipped first line, each non-# line is a name
        /// followed by a bounds line and a flag line, and a "#src n" line switches the source
        /// texture for the entries after it.
        /// </summary>
        private void ReadSegmentDefinitions()
        {
            System.IO.StreamReader myFile = new System.IO.StreamReader("data/maps.msf");
            string testLine = "";

            // Zero-based index into the texture array Draw receives; "#src 2" sets it to 1.
            int src = 0;
            // Starts at -1 so the first definition goes to slot 0; segDef holds 512 entries from
            // Reset, which caps how many definitions the file can hold.
            int i = -1;
            // Shared across entries, so a bounds line with fewer than four numbers leaves the
            // previous definition's rectangle in place.
            Rectangle tempRect = new Rectangle();

            // Assumption is that first line is a comment to be ignored.
            testLine = myFile.ReadLine();

            while (!myFile.EndOfStream)
            {
                testLine = myFile.ReadLine();
                if (!testLine.StartsWith("#"))
                {
                    i++;
                    string name = testLine;
                    // text file is formated X1 Y1 X2 Y2
                    testLine = myFile.ReadLine();
                    string[] bounds = testLine.Split(' ');
                    if (bounds.Length > 3)
                    {
                        tempRect.X = Convert.ToInt32(bounds[0]);
                        tempRect.Y = Convert.ToInt32(bounds[1]);
                        // Converts corner pairs to size: "16 32 80 64" gives X 16, Y 32, width 64
                        // and height 32.
                        tempRect.Width = Convert.ToInt32(bounds[2]) - tempRect.X;
                        tempRect.Height = Convert.ToInt32(bounds[3]) - tempRect.Y;
                    }
                    else Console.WriteLine("read fail:" + name);



                    
                    //Assign a flag
                    testLine = myFile.ReadLine();
                    // A non-numeric flag line makes Convert.ToInt32 throw, which stops the whole
                    // load.
                    int flag = Convert.ToInt32(testLine);
                    
                    // Create our segmnet meta data.
                    segDef[i] = new SegmentDefinition(name, src, tempRect, flag);
                }
                else
                {
                    // it is a command line
                    if (testLine.StartsWith("#src"))
                    {
                        // set the file source
                        string[] temp = testLine.Split(' ');
                        if (temp.Length > 1)
                        {
                            // The file counts sources from 1 while the texture array counts from
                            // 0, hence the minus one.
                            src = Convert.ToInt32(temp[1]) - 1;
                        }
                    }
                }
            }
            myFile.Close();
        }
        public SegmentDefinition[] SegmentDefinitions
        {
            get
            {
                return segDef;
            }
        }

        /// <summary>
        /// Parses data/animaps.msf into AnimSegDef, at most 64 entries. Each entry is six lines in
        /// order: name, flag, replay frame, state frames, desync boolean and an animation name,
        /// which is prefixed with "items/". Every # line is skipped, including #src.
        /// </summary>
        private void ReadAnimationDefinitions()
        {
            System.IO.StreamReader myFile = new System.IO.StreamReader("data/animaps.msf");
            string testLine = "";
            int i = -1;

            // Get rid of first line
            testLine = myFile.ReadLine();
            while (!myFile.EndOfStream)
            {
                testLine = myFile.ReadLine();
                if (!testLine.StartsWith("#"))
                {
                    i++;
                    string name = testLine;

                    //Grab the map seg flag
                    testLine = myFile.ReadLine();
                    // Update spawns fire effects for animated segments whose flag is 4.
                    int Flag = Convert.ToInt32(testLine);

                    // Assign Animation state to backup when state is activated
                    testLine = myFile.ReadLine();
                    int ReplayFrame = Convert.ToInt32(testLine);

                    testLine = myFile.ReadLine();
                    int StateFrames = Convert.ToInt32(testLine);

                    // Assign whether this switch is presistant or temporary and reverts to default
                    testLine = myFile.ReadLine();
                    // True entries advance per segment inside Draw through UpdateAnimations; false
                    // entries advance together through updateSyncAnims.
                    bool Desync = Convert.ToBoolean(testLine);

                    testLine = myFile.ReadLine();
                    string anim = "items/" + testLine;

                    AnimSegDef[i] = new AnimatedMapSegment(name, StateFrames, Flag, ReplayFrame, Desync, anim);
                }
            }
            myFile.Close();
        }
        public AnimatedMapSegment[] AnimatedSegmentDefinitions
        {
            get
            {
                return AnimSegDef;
            }
        }

        
        /// <summary>
        /// Claims the first empty slot on the layer and returns its position, or -1 when every slot
        /// on that layer is taken.
        /// </summary>
        public int AddSeg(int layer, int index)
        {
            for (int i = 0; i < SegmentsPerLayer; i++)
            {
                if (mapSeg[layer, i] == null)
                {
                    mapSeg[layer, i] = new MapSegment();
                    mapSeg[layer, i].Index = index;
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Same slot search as AddSeg, but marks the segment animated. An activate value of 1 or
        /// more makes UpdateAnimations jump to that frame instead of stepping forward.
        /// </summary>
        public int AddAnimSeg(int layer, int index, int startFrame, int activate)
        {
            for (int i = 0; i < SegmentsPerLayer; i++)
            {
                if (mapSeg[layer, i] == null)
                {
                    mapSeg[layer, i] = new MapSegment();
                    mapSeg[layer, i].Index = index;
                    mapSeg[layer, i].animated = true;
                    mapSeg[layer, i].curFrame = startFrame;
                    mapSeg[layer, i].Activate = activate;
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Draws the background when startLayer is the back layer, then layers startLayer up to
        /// endLayer - 1. Segment positions are doubled and scrolled by a per-layer parallax factor.
        /// Map decorations for each layer are drawn after that layer's segments.
        /// </summary>
        public void Draw(SpriteBatch sprite, Texture2D[] mapsTex, Texture2D[] mapBackTex, int startLayer, int endLayer)
        {
            Rectangle srcRect = new Rectangle(); // source rectangle
            Rectangle destRect = new Rectangle(); // destination rectangle
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            int lay = 0;
            // A call that starts above layer 0 skips the background, letting callers draw the
            // layers in separate passes.
            if (startLayer == LAYER_BACK) // either full layer draw or back layer only draw
            {
                // deal with images taller than tall or wider than wide
                float xlim = GetXLim();
                float ylim = GetYLim();
                // Guards the divisions below when the map is exactly screen size.
                if (xlim == 0) xlim = 0.1f;
                if (ylim == 0) ylim = 0.1f;
                // Moves the background only 100 pixels across the whole scroll range: at Scroll 0
                // it sits 50 pixels past the screen centre, and at the scroll limit 50 pixels
                // before it.
                Vector2 tPos = new Vector2(Game1.ScreenSize.X/2 - ((Game1.Scroll.X / xlim - 0.5f) * 100f),
                                           Game1.ScreenSize.Y / 2 - ((Game1.Scroll.Y / ylim - 0.5f) * 100f));
                // Clamps the background to within maxScroll of the screen centre on each axis.
                if (tPos.X > (Game1.ScreenSize.X / 2) + BackgroundTexInfo[CurrentBackTexture].maxScroll.X) tPos.X = (Game1.ScreenSize.X / 2) + BackgroundTexInfo[CurrentBackTexture].maxScroll.X;
                if (tPos.X < (Game1.ScreenSize.X / 2) - BackgroundTexInfo[CurrentBackTexture].maxScroll.X) tPos.X = (Game1.ScreenSize.X / 2) - BackgroundTexInfo[CurrentBackTexture].maxScroll.X;
                if (tPos.Y > (Game1.ScreenSize.Y / 2) + BackgroundTexInfo[CurrentBackTexture].maxScroll.Y) tPos.Y = (Game1.ScreenSize.Y / 2) + BackgroundTexInfo[CurrentBackTexture].maxScroll.Y;
                if (tPos.Y < (Game1.ScreenSize.Y / 2) - BackgroundTexInfo[CurrentBackTexture].maxScroll.Y) tPos.Y = (Game1.ScreenSize.Y / 2) - BackgroundTexInfo[CurrentBackTexture].maxScroll.Y;

                sprite.Draw(mapBackTex[CurrentBackTexture],
                    tPos, new Rectangle(0, 0,
                    (int)BackgroundTexInfo[CurrentBackTexture].TextureSize.X, (int)BackgroundTexInfo[CurrentBackTexture].TextureSize.Y),
                    Color.White, 0, BackgroundTexInfo[CurrentBackTexture].Offset, 1.0f, SpriteEffects.None, 1);

                Game1.DecorManager.DrawMapDecorations(0);
            }
            for (int Layer = startLayer; Layer < endLayer; Layer++)
            {
                lay = Layer;
                // Reorders the draw pass so that loop steps 0, 1 and 2 draw layers 2, 0 and 1.
                if (Game1.FrontLayerToBack)
                {
                    if (Layer == 0) lay = 2;
                    else if (Layer == 1) lay = 0;
                    else if (Layer == 2) lay = 1;
                }
                // Create our parallax scrolling effect
                float parallaxEffect = 1.0f; // no parallax effect on middle layer
                Color tColor = Color.White;
                if (lay == 0)
                {
                    tColor = Color.LightGray;
                    parallaxEffect = 0.75f; // front layer
                }
                else if (lay == 2 && !Game1.FrontLayerToBack)
                {
                    tColor = Color.DarkGray;
                    parallaxEffect = 1.25f; // back layer
                }
                else if (lay == 2 && Game1.FrontLayerToBack)
                {
                    tColor = Color.LightGray;
                    parallaxEffect = 0.5f; // back layer
                }
                // Slot order is draw order here, since deferred sorting draws sprites in call
                // order and ignores the layer depth argument.
                for (int i = 0; i < SegmentsPerLayer; i++)
                {
                    if (mapSeg[lay, i] != null)
                    {
                        // draw segments that aren't animated first.
                        if (!mapSeg[lay, i].animated)
                        {
                            
                            // pick rectangle to draw
                            
                            srcRect = segDef[mapSeg[lay, i].Index].srcRect;

                            // calc scrolling coordinates
                            
                            destRect.X = (int)((mapSeg[lay, i].Location.X * 2 ) - (Game1.Scroll.X * parallaxEffect));
                            destRect.Y = (int)((mapSeg[lay, i].Location.Y * 2 ) - (Game1.Scroll.Y * parallaxEffect));
                            
                            // calc scrolled sizing
                            destRect.Width = (int)(srcRect.Width * parallaxEffect);
                            destRect.Height = (int)(srcRect.Height * parallaxEffect);

                            
                            // draw it
                            sprite.Draw(mapsTex[segDef[mapSeg[lay, i].Index].sourceIndex], 
                                destRect, srcRect, 
                                tColor, 0, new Vector2(0,0),
                                mapSeg[lay, i].Flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 1);
                        }
                        else
                        {
                            // handle animated segments
                            sprite.End();
                            // Call animations here
                            if (AnimSegDef[mapSeg[lay, i].Index].DeSync) UpdateAnimations(lay, i);
                            AnimSegDef[mapSeg[lay, i].Index].Draw(parallaxEffect, mapSeg[lay, i].Location,
                                mapSeg[lay, i].curFrame, Game1.Scroll, false, sprite);
                            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                        }
                    }
                }
                Game1.DecorManager.DrawMapDecorations(lay);
            }
            sprite.End();
        }

        /// <summary>
        /// Advances one animated segment. FrameTime gains thirty units per second, and each time it
        /// passes the current frame's Duration the surplus is kept and the frame steps forward or
        /// jumps to Activate.
        /// </summary>
        public void UpdateAnimations(int Layer, int Segment)
        {
            MapSegment TempSeg = mapSeg[Layer, Segment];

            float elapsed = Game1.FrameTime;
            TempSeg.FrameTime += elapsed * 30;
            ItemFrame oldFrame = AnimSegDef[TempSeg.Index].Animation.ItemFrames[TempSeg.curFrame];
            if (TempSeg.FrameTime > oldFrame.Duration)
            {
                TempSeg.FrameTime -= oldFrame.Duration;
                // Example: with four frames and ReplayFrame 1, frame 3 steps to 4, which is past
                // the end, so it becomes 1.
                if (TempSeg.Activate < 1) TempSeg.curFrame++;
                else TempSeg.curFrame = TempSeg.Activate;
                // Stepping past the last frame, or an inactive frame, both return to ReplayFrame,
                // so the animation loops from there instead of from frame 0.
                if (TempSeg.curFrame >= AnimSegDef[TempSeg.Index].Animation.ItemFrames.Length)
                    TempSeg.curFrame = AnimSegDef[TempSeg.Index].ReplayFrame;
                if (!AnimSegDef[TempSeg.Index].Animation.ItemFrames[TempSeg.curFrame].Active)
                    TempSeg.curFrame = AnimSegDef[TempSeg.Index].ReplayFrame;
            }
            mapSeg[Layer, Segment] = TempSeg;
        }

        /// <summary>
        /// Advances every non-desync animation definition through SetPallettFrame and passes any
        /// non-zero result to DoAnimEvent as an event number.
        /// </summary>
        private void updateSyncAnims()
        {
            int curEvent = 0;
            foreach (AnimatedMapSegment AMS in AnimatedSegmentDefinitions)
            {
                if(AMS != null){
                    if(!AMS.DeSync){
                        curEvent = AMS.SetPallettFrame();
                        if (curEvent > 0) DoAnimEvent(AMS.Name, curEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Maps named animation events to block flags: event 1 sets and event 2 clears flag 7 for
        /// "BlinkPlat" and flag 8 for "BlinkDoor". With flags 7 and 8, CheckCol lets the player
        /// through while the flag is false.
        /// </summary>
        private void DoAnimEvent(String Name, int EventNo)
        {
            if (Name == "BlinkPlat")
            {
                if (EventNo == 1) BlockStateFlags[7] = true;
                if (EventNo == 2)  BlockStateFlags[7] = false;
            }

            if (Name == "BlinkDoor")
            {
                if (EventNo == 1) BlockStateFlags[8] = true;
                if (EventNo == 2) BlockStateFlags[8] = false;
            }
        }

        /// <summary>
        /// Returns the topmost occupied slot on layer l whose half-scale screen rectangle contains
        /// (x, y), or -1. Slots are tested from the highest down because later slots are drawn over
        /// earlier ones.
        /// </summary>
        public int GetHoveredSegment(int x, int y, int l, Vector2 scroll)
        {
            float parallaxEffect = 1.0f; // no parallax effect on middle layer
            if (l == 0) parallaxEffect = 0.75f; // front layer
            else if (l == 2)
            {
                if (Game1.FrontLayerToBack) parallaxEffect = 0.5f;
                else parallaxEffect = 1.25f; // back layer
            }
            // Halving the factor puts the test in half of Draw's screen coordinates: Draw puts a
            // segment at 2 × Location − Scroll × p, and this test uses Location − Scroll × p / 2,
            // exactly half.
            parallaxEffect *= 0.5f;
            for (int i = SegmentsPerLayer - 1; i >= 0; i--)
            {
                if (mapSeg[l, i] != null)
                {
                    Rectangle srcRect = segDef[mapSeg[l, i].Index].srcRect;
                    Rectangle testRect = new Rectangle((int)(mapSeg[l, i].Location.X - scroll.X * parallaxEffect), (int)(mapSeg[l, i].Location.Y - scroll.Y * parallaxEffect),
                        (int)(srcRect.Width * parallaxEffect), (int)(srcRect.Height * parallaxEffect));
                    if (testRect.Contains(x, y)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Saves the map as the header (xSize, ySize as floats, then segment, ledge and path
        /// counts), the ledges, the paths, three layers of segments, the collision grid and every
        /// script string. Read expects exactly this order.
        /// </summary>
        public void Write()
        {
            System.IO.BinaryWriter myWriter = new System.IO.BinaryWriter(System.IO.File.Open("data/maps/" + path + ".pmp",System.IO.FileMode.Create));
            
            myWriter.Write(xSize);
            myWriter.Write(ySize);
            myWriter.Write(SegmentsPerLayer);
            myWriter.Write(NumberOfLedges);
            myWriter.Write(NumberOfMapPaths);
            // Each ledge is its node count, the nodes and then its flags; paths below use the same
            // layout.
            for (int i = 0; i < ledges.Length; i++)
            {
                myWriter.Write(ledges[i].totalNodes);
                for (int j = 0; j < ledges[i].totalNodes; j++)
                {
                    // Read doubles the nodes, so they are stored at half scale.
                    myWriter.Write(ledges[i].Nodes[j].X / 2);
                    myWriter.Write(ledges[i].Nodes[j].Y / 2);
                }
                myWriter.Write(ledges[i].flags);
            }
            for (int i = 0; i < mapPaths.Length; i++)
            {
                myWriter.Write(mapPaths[i].totalNodes);
                for (int j = 0; j < mapPaths[i].totalNodes; j++)
                {
                    myWriter.Write(mapPaths[i].PathNodes[j].X / 2);
                    myWriter.Write(mapPaths[i].PathNodes[j].Y / 2);
                }
                myWriter.Write(mapPaths[i].flags);
            }
            
            // Writes each empty slot as the single int -1, with no further fields, which Read
            // relies on to tell empty slots apart.
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < SegmentsPerLayer; i++)
                {
                    if (mapSeg[j, i] == null) myWriter.Write(-1);
                    else
                    {
                        myWriter.Write(mapSeg[j, i].Index);
                        myWriter.Write(mapSeg[j, i].animated);
                        myWriter.Write(mapSeg[j, i].Activate);
                        myWriter.Write(mapSeg[j, i].curFrame);
                        // Segment locations are already half scale in memory (Draw doubles them),
                        // so unlike nodes they are saved unchanged.
                        myWriter.Write(mapSeg[j, i].Location.X);
                        myWriter.Write(mapSeg[j, i].Location.Y);
                        myWriter.Write(mapSeg[j, i].Flipped);
                    }
                }
            }
            
            // Cells are written with x in the outer loop, the same order Read uses.
            for (int i = 0; i < xSize; i++)
            {
                for (int j = 0; j < ySize; j++)
                {
                    myWriter.Write(col[i, j]);
                }
            }

            for (int i = 0; i < Scripts.Length; i++)
                myWriter.Write(Scripts[i]);
            myWriter.Close();
        }

        /// <summary>
        /// Loads the file named by path in the order Write produced it. The five header values are
        /// read first because Reset sizes every array from them.
        /// </summary>
        public void Read()
        {
            System.IO.BinaryReader myReader = new System.IO.BinaryReader(TitleContainer.OpenStream( "data/maps/" + path + ".pmp"));

            xSize = myReader.ReadSingle();
            ySize = myReader.ReadSingle();
            SegmentsPerLayer = myReader.ReadInt32();
            NumberOfLedges = myReader.ReadInt32();
            NumberOfMapPaths = myReader.ReadInt32();
            // allocate for incoming map
            Reset();
            for (int i = 0; i < ledges.Length; i++)
            {
                ledges[i] = new Ledge();
                ledges[i].totalNodes = myReader.ReadInt32();
                for (int j = 0; j < ledges[i].totalNodes; j++)
                {
                    // Doubles nodes back to full scale: a stored (40, 100) becomes (80, 200).
                    ledges[i].Nodes[j] = new Vector2(myReader.ReadSingle() * 2, myReader.ReadSingle() * 2);
                }
                ledges[i].flags = myReader.ReadInt32();
            }
            for (int i = 0; i < mapPaths.Length; i++)
            {
                mapPaths[i] = new MapPath();
                mapPaths[i].totalNodes = myReader.ReadInt32();
                for (int j = 0; j < mapPaths[i].totalNodes; j++)
                {
                    mapPaths[i].PathNodes[j] = new Vector2(myReader.ReadSingle() * 2, myReader.ReadSingle() * 2);
                }
                mapPaths[i].flags = myReader.ReadInt32();
            }
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < SegmentsPerLayer; i++)
                {
                    int tIndex = myReader.ReadInt32();
                    // -1 marks an empty slot; any other value is a definition index followed by
                    // that slot's fields.
                    if (tIndex == -1) mapSeg[j, i] = null;
                    else
                    {
                        mapSeg[j, i] = new MapSegment();
                        mapSeg[j, i].Index = tIndex;
                        mapSeg[j, i].animated = myReader.ReadBoolean();
                        mapSeg[j, i].Activate = myReader.ReadInt32();
                        mapSeg[j, i].curFrame = myReader.ReadInt32();
                        // Restarts animation timing for every loaded segment.
                        mapSeg[j, i].FrameTime = 0;
                        mapSeg[j, i].Location = new Vector2(myReader.ReadSingle(), myReader.ReadSingle());
                        mapSeg[j, i].Flipped = myReader.ReadBoolean();
                    }
                }
            }
            
            for (int i = 0; i < xSize; i++)
            {
                for (int j = 0; j < ySize; j++)
                {
                    col[i, j] = myReader.ReadInt32();
                }
            }
            // A fresh MapScript gets one string per line; empty strings leave that line null.
            mapScript = new MapScript(this);
            for (int i = 0; i < mapScript.Lines.Length; i++)
            {
                string testString = myReader.ReadString();
                // Kept as read, so Write saves the script back.
                Scripts[i] = testString;
                if (testString.Length > 0)
                    mapScript.Lines[i] = new MapScriptLine(testString);
                else mapScript.Lines[i] = null;
            }
            myReader.Close();
            // Weather and the bucket are all turned off, so they are on only if something sets
            // them after loading.
            Fog = false;
            SmallLeaf = false;
            Mote = false;
            Snow = false;
            HellMotes = false;
            Bucket = null;

            // xPixels and yPixels were recomputed by Reset above. For a 20 by 20 map, 1280 / 30
            // twice sums to 85.3, giving 3 + 85 = 88, clamped to 10.
            HellMotesLevel = 3 + (int)(((xPixels / 30) + (yPixels / 30)));
            if (HellMotesLevel > 10) HellMotesLevel = 10;

            // Only flags the script to start at the "init" tag; the lines run later from Update
            // through DoScript.
            if (mapScript.GotoTag("init")) mapScript.IsReading = true;
        }
        /// <summary>
        /// Returns the first section i of ledge l where x lies between node i's X and node i+1's X,
        /// inclusive, or -1 when x is outside all sections or the ledge has under two nodes. Nodes
        /// are expected to run left to right.
        /// </summary>
        public int GetLedgeSec(int l, float x)
        {

            for (int i = 0; i < ledges[l].totalNodes - 1; i++)
            {
                if (x >= ledges[l].Nodes[i].X && x <= ledges[l].Nodes[i + 1].X)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Linear interpolation along section i: nodes (0, 100) and (200, 200) at x 50 give 100 ×
        /// 50 / 200 + 100 = 125.
        /// </summary>
        public float GetLedgeYLoc(int l, int i, float x)
        {
            return (((ledges[l].Nodes[i + 1].Y - ledges[l].Nodes[i].Y) *
                    ((x - ledges[l].Nodes[i].X) / (ledges[l].Nodes[i + 1].X - ledges[l].Nodes[i].X))) +
                    ledges[l].Nodes[i].Y);
        }
        /// <summary>
        /// Returns true when a point blocks. Negative coordinates, cells off the grid, cell value 1
        /// and any value no line matches (16 to 19 included) all block, and 0 never does. Example:
        /// (130, 70) tests cell (2, 1).
        /// </summary>
        public bool CheckCol(Vector2 loc)
        {
            if (loc.X < 0) return true;
            if (loc.Y < 0) return true;

            int colX = (int)(loc.X / 64.0f);
            int colY = (int)(loc.Y / 64.0f);
            if (colX >= 0 && colY >= 0)
            {
                if (colX < (int)xSize && colY < (int)ySize)
                {
                    if (col[colX, colY] == 0) return false;
                    if (col[colX, colY] == 1) return true;
                    // For values 2 to 15, each line frees its cell when the matching block flag
                    // has the listed state; otherwise it falls through to the final true.
                    if (col[colX, colY] == 2 && BlockStateFlags[2] == true) return false;
                    if (col[colX, colY] == 3 && BlockStateFlags[3] == true) return false;
                    if (col[colX, colY] == 4 && BlockStateFlags[4] == true) return false;
                    if (col[colX, colY] == 5 && BlockStateFlags[5] == true) return false;
                    if (col[colX, colY] == 6 && BlockStateFlags[6] == true) return false;
                    if (col[colX, colY] == 7 && BlockStateFlags[7] == false) return false;
                    if (col[colX, colY] == 8 && BlockStateFlags[8] == false) return false;
                    if (col[colX, colY] == 9 && BlockStateFlags[9] == true) return false;
                    if (col[colX, colY] == 10 && BlockStateFlags[10] == true) return false;
                    if (col[colX, colY] == 11 && BlockStateFlags[11] == true) return false;
                    if (col[colX, colY] == 12 && BlockStateFlags[12] == true) return false;
                    if (col[colX, colY] == 13 && BlockStateFlags[13] == true) return false;
                    if (col[colX, colY] == 14 && BlockStateFlags[14] == true) return false;
                    if (col[colX, colY] == 15 && BlockStateFlags[15] == true) return false;

                }
            }
            return true;
        }

        /// <summary>
        /// Returns the cell effect code for a point: 1 to 4 for cell values 16 to 19, and 0 for
        /// every other value, negative points and points off the grid.
        /// </summary>
        public int CheckColEffect(Vector2 loc)
        {

            if (loc.X < 0) return 0;
            if (loc.Y < 0) return 0;

            int colX = (int)(loc.X / 64.0f);
            int colY = (int)(loc.Y / 64.0f);
            if (colX >= 0 && colY >= 0)
            {
                if (colX < (int)xSize && colY < (int)ySize)
                {
                    if (col[colX, colY] == 16) // water resistance
                    {
                        return 1;
                    }
                    if (col[colX, colY] == 17) // lava resistance
                    {
                        return 2;
                    }
                    if (col[colX, colY] == 18) // damage to plants
                    {
                        return 3;
                    }
                    if (col[colX, colY] == 19) // damage to robots
                    {
                        return 4;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Scroll range in pixels; negative when the map is smaller than the screen, and zero when
        /// it matches, which Draw replaces.
        /// </summary>
        public float GetXLim()
        {
            return xPixels - Game1.ScreenSize.X;
        }
        public float GetYLim()
        {
            return yPixels - Game1.ScreenSize.Y;
        }

        /// <summary>
        /// Per-frame update. Ordered so exits are checked before the fade, the script runs before
        /// particles (so weather it turns on is seen in the same call), and the segment loop runs
        /// after HitCounter advances.
        /// </summary>
        public void Update(ParticleManager pMan)
        {
            pFrame = frame;
            CurrentTime += Game1.FrameTime;
            CheckTransitions(c);
            if (transOutFrame > 0)
            {
                // Exactly 1 only on the update where CheckTransitions set it, which happens
                // earlier in this call, so the bonus runs once per exit.
                if (transOutFrame == 1) // only execute once
                {
                    DoBonus();
                }
                transOutFrame -= Game1.FrameTime * 3;
                if (transOutFrame <= 0)
                {
                    // Loads the destination map; the fade-in starts there.
                    ClearMapData(pMan);
                }
            }
            if (transInFrame > 0)
            {
                transInFrame -= Game1.FrameTime * 3;
            }
            if (mapScript.IsReading) mapScript.DoScript(c);

            if (Bucket != null)
            {
                if (!Bucket.IsEmpty)
                    Bucket.Update(c);
            }

            frame += Game1.FrameTime;
            #region Particles

            // Both blocks run in the same update once the target count is reached; the second
            // zeroes the counts, so the sequence runs once per level.
            if (ThingsToDestroy > 0 && !EverythingDestroyed)
            {
                if (ThingsDestroyed >= ThingsToDestroy) // everything needed is destroyed. Open the exit
                {
                    // Records completion under this map's file name in the global flags.
                    GlobalFlags.SetFlag(Path);
                    EverythingDestroyed = true;
                }
            }
            if (EverythingDestroyed)
            {
                pMan.HellArrives(Game1.Characters[0].Location);
                OpenTheExit();
                EverythingDestroyed = false;
                ThingsToDestroy = 0;
                ThingsDestroyed = 0;
                Game1.GuffLaugh();
                FliterType = "Hellish";
                Snow = false;
                SmallLeaf = false;
                Mote = false;
                Fog = true;

                // Raises the particle rate to at least the hell level computed in Read, without
                // lowering a higher rate.
                if (ParticleLevel < HellMotesLevel) ParticleLevel = HellMotesLevel;
                HellMotes = true;

                // Victory is granted only when this happens on level 20, which entering has
                // already counted in LevelsCompleted.
                if (Game1.CurrentLevel == 20 && Game1.LevelsCompleted == 20)
                    Game1.Victory = true;
                
            }
            // prepopulateParticles sets prepopulationDone, so the fill happens only on the first
            // update where any weather type is on; Reset clears it for the next map.
            if (!prepopulationDone)
            {
                if (Fog) prepopulateParticles("Fog", pMan);
                if(SmallLeaf) prepopulateParticles("SmallLeaf", pMan);
                if(Mote) prepopulateParticles("Mote", pMan);
                if (Snow) prepopulateParticles("Snow", pMan);
            }
            if (Fog)
            {
                // Spawns one particle whenever the whole part of frame × rate changes. With rate
                // 10, going from 0.29 to 0.31 turns 2 into 3 and spawns one; each type spawns at
                // most one per update.
                int testFrame = (int)(pFrame * ParticleLevel);
                if (testFrame != (int)(frame * ParticleLevel))
                {
                    // Reuses a pooled particle of this type when one is available, otherwise
                    // creates one; the other particle types below follow the same pattern.
                    if (pMan.recycleTotal[(int)ParticleTypes.Fog] > 0)
                    {
                        pMan.getRecycledParticle((int)ParticleTypes.Fog, 320).Reset(
                            Rand.GetRandomVector2(0, xPixels, 600, yPixels + 50));
                    }
                    else
                    {
                        pMan.AddParticle(new PririRex.Particles.Fog(
                            Rand.GetRandomVector2(0, xPixels, 600, 1000)));
                    }
                }
            }
            if (SmallLeaf)
            {
                int testFrame = (int)(pFrame * ParticleLevel);
                if (testFrame != (int)(frame * ParticleLevel))
                {
                    if (pMan.recycleTotal[(int)ParticleTypes.SmallLeaf] > 0)
                    {
                        pMan.getRecycledParticle((int)ParticleTypes.SmallLeaf, 320).Reset(
                            Rand.GetRandomVector2(-300, xPixels, -10, 0));
                    }
                    else
                    {
                        pMan.AddParticle(new PririRex.Particles.SmallLeaf(
                            Rand.GetRandomVector2(-300, xPixels, -10, 0)));
                    }
                }
            }
            if (Mote)
            {
                int testFrame = (int)(pFrame * ParticleLevel);
                if (testFrame != (int)(frame * ParticleLevel))
                {
                    if (pMan.recycleTotal[(int)ParticleTypes.Mote] > 0)
                    {
                        pMan.getRecycledParticle((int)ParticleTypes.Mote, 320).Reset(
                            Rand.GetRandomVector2(-150, xPixels, -10, yPixels), moteRGBA[0], moteRGBA[1], moteRGBA[2], moteRGBA[3]);
                    }
                    else
                    {
                        pMan.AddParticle(new PririRex.Particles.Mote(
                            Rand.GetRandomVector2(-150, xPixels, -10, yPixels), moteRGBA[0], moteRGBA[1], moteRGBA[2], moteRGBA[3]));
                    }
                }
            }
            if (Snow)
            {
                int testFrame = (int)(pFrame * ParticleLevel);
                if (testFrame != (int)(frame * ParticleLevel))
                {
                    if (pMan.recycleTotal[(int)ParticleTypes.Snow] > 0)
                    {
                        pMan.getRecycledParticle((int)ParticleTypes.Snow, 320).Reset(
                            Rand.GetRandomVector2(-300, xPixels, -10, 0));
                    }
                    else
                    {
                        pMan.AddParticle(new PririRex.Particles.Snow(
                            Rand.GetRandomVector2(-300, xPixels, -10, 0)));
                    }
                }
            }
            if (HellMotes)
            {
                // Hell motes use HellMotesLevel as their rate and are reset to black, ignoring
                // moteRGBA.
                int testFrame = (int)(pFrame * HellMotesLevel);
                if (testFrame != (int)(frame * HellMotesLevel))
                {
                    if (pMan.recycleTotal[(int)ParticleTypes.Mote] > 0)
                    {
                        pMan.getRecycledParticle((int)ParticleTypes.Mote, 320).Reset(
                            Rand.GetRandomVector2(-10, xPixels, -10, yPixels), 0f, 0, 0, 1);
                    }
                    else
                    {
                        pMan.AddParticle(new PririRex.Particles.Mote(
                            Rand.GetRandomVector2(-10, xPixels, -10, yPixels), 0f, 0f, 0f, 1f));
                    }
                }
            }
            updateSyncAnims();
            // Game1.LevelTime only rises with whole seconds, and its display string is rebuilt
            // only then.
            if ((int)CurrentTime > Game1.LevelTime)
            {
                Game1.LevelTime = (int)CurrentTime;
                Game1.LevelTimeString = GlobalFunctions.Timeformatter(Game1.LevelTime);
            }
            HitCounter++;
            if (HitCounter > 3) HitCounter = 0;
            // Only the middle layer produces segment effects, and effects are picked by the
            // segment definition's flag value.
            for (int i = 0; i < SegmentsPerLayer; i++)
            {
                if (mapSeg[LAYER_MAP, i] != null)
                {
                    // Flame segments emit smoke, fire and heat on every update, each from its own
                    // fixed offset above the doubled location.
                    if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.Flame)
                    {
                        if (pMan.recycleTotal[(int)ParticleTypes.Smoke] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.Smoke, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, 13), Rand.GetRandomVector2(-50, 50, -300, -200),
                                1, 0.8f, 0.6f, 1, Rand.GetRandomFloat(0.25f, 0.5f), Rand.GetRandomInt(0, 4));
                        }
                        else
                        {
                            pMan.AddParticle(new Smoke(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, 13), Rand.GetRandomVector2(-50, 50, -300, -200),
                                1, 0.8f, 0.6f, 1, Rand.GetRandomFloat(0.25f, 0.5f), Rand.GetRandomInt(0, 4)), true);
                        }
                        if (pMan.recycleTotal[(int)ParticleTypes.Fire] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.Fire, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, 37), Rand.GetRandomVector2(-30, 30, -250, -200),
                                Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4));
                        }
                        else
                        {
                            pMan.AddParticle(new Fire(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, 37), Rand.GetRandomVector2(-30, 30, -250, -200),
                                Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4)), true);
                        }
                        if (pMan.recycleTotal[(int)ParticleTypes.Heat] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.Heat, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, -50), Rand.GetRandomVector2(-50, 50, -400, -300),
                                Rand.GetRandomFloat(1, 2));
                        }
                        else
                        {
                            pMan.AddParticle(new Heat(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(20, -50), Rand.GetRandomVector2(-50, 50, -400, -300), Rand.GetRandomFloat(1, 2)));
                        }
                        
                    }
                    if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.HitNoise)
                    {
                        if (pMan.recycleTotal[(int)ParticleTypes.Hit] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.Hit, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(32, -30), Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1);
                        }
                        else
                        {
                            pMan.AddParticle(new Hit(
                                mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(32, -30), Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1));
                        }
                    }
                    if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.HitNoisePlayers)
                    {
                        // The four offsets rotate one per update, so a segment shows a hit at a
                        // different spot each frame and repeats every four updates.
                        switch (HitCounter)
                        {
                            case 0: MoveableHitLoc.X = 45; MoveableHitLoc.Y = 100; break;
                            case 1: MoveableHitLoc.X = 133; MoveableHitLoc.Y = 30; break;
                            case 2: MoveableHitLoc.X = 221; MoveableHitLoc.Y = 100; break;
                            case 3: MoveableHitLoc.X = 133; MoveableHitLoc.Y = 75; break;
                        }
                        if (pMan.recycleTotal[(int)ParticleTypes.HitPlayers] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.HitPlayers, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + MoveableHitLoc, Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1);
                        }
                        else
                        {
                            pMan.AddParticle(new HitPlayers(
                                mapSeg[LAYER_MAP, i].Location * 2 + MoveableHitLoc, Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1));
                        }
                    }
                    if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.HitNoisePlayersReverse)
                    {
                        switch (HitCounter)
                        {
                            // Flipped segments mirror each X about 70: 30 and 110 swap, and 50
                            // becomes 90.
                            case 0: if (mapSeg[LAYER_MAP, i].Flipped) { MoveableHitLoc.X = 110; MoveableHitLoc.Y = 48; }
                                else { MoveableHitLoc.X = 30; MoveableHitLoc.Y = 48; } break;
                            case 1: if (mapSeg[LAYER_MAP, i].Flipped) { MoveableHitLoc.X = 30; MoveableHitLoc.Y = 136; }
                                else { MoveableHitLoc.X = 110; MoveableHitLoc.Y = 136; } break;
                            case 2: if (mapSeg[LAYER_MAP, i].Flipped) { MoveableHitLoc.X = 110; MoveableHitLoc.Y = 222; }
                                else { MoveableHitLoc.X = 30; MoveableHitLoc.Y = 222; } break;
                            case 3: if (mapSeg[LAYER_MAP, i].Flipped) { MoveableHitLoc.X = 90; MoveableHitLoc.Y = 136; }
                                else { MoveableHitLoc.X = 50; MoveableHitLoc.Y = 136; } break;
                        }
                        if (pMan.recycleTotal[(int)ParticleTypes.HitPlayers] > 0)
                        {
                            pMan.getRecycledParticle((int)ParticleTypes.HitPlayers, 512).Reset(
                                mapSeg[LAYER_MAP, i].Location * 2 + MoveableHitLoc, Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1);
                        }
                        else
                        {
                            pMan.AddParticle(new HitPlayers(
                                mapSeg[LAYER_MAP, i].Location * 2 + MoveableHitLoc, Vector2.Zero,
                                (int)ParticleSubTypes.Hit, 1));
                        }
                    }
                    // Buttons and barriers emit a sparkle trail every update, placed at the
                    // segment's centre along its length.
                    if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.BlueButton)
                    {
                        pMan.AddSparkleTrail((int)ParticleSubTypes.Blue, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(64, 32));
                    }
                if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)FlagTypes.RedButton)
                {
                    pMan.AddSparkleTrail((int)ParticleSubTypes.Red, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(64, 32));
                }
                if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)SegmentFlags.BlueBarrierH)
                {
                    pMan.AddSparkleTrail(3, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(64, 32));
                }
                if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)SegmentFlags.BlueBarrierV)
                {
                    pMan.AddSparkleTrail(6, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(32, 64));
                }
                if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)SegmentFlags.YellowBarrierV)
                {
                    pMan.AddSparkleTrail(5, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(32, 64));
                }
                if (segDef[mapSeg[LAYER_MAP, i].Index].flags == (int)SegmentFlags.RedBarrierV)
                {
                    pMan.AddSparkleTrail(4, mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(32, 64));
                }
                    if (mapSeg[LAYER_MAP, i].animated)
                    {
                        // Animated segments whose definition flag is 4 emit fire and heat at
                        // random spots over the segment, plus a quiet hit sound effect.
                        if (AnimSegDef[mapSeg[LAYER_MAP, i].Index].Flag == 4)
                        {
                            if (pMan.recycleTotal[(int)ParticleTypes.Fire] > 0)
                            {
                                pMan.getRecycledParticle((int)ParticleTypes.Fire, 512).Reset(
                                    mapSeg[LAYER_MAP, i].Location * 2 + Rand.GetRandomVector2(-42, 42, -10, -64),
                                    Rand.GetRandomVector2(-30, 30, -250, -200),
                                    Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4));
                            }
                            else
                            {
                                pMan.AddParticle(new Fire(
                                    mapSeg[LAYER_MAP, i].Location * 2 + Rand.GetRandomVector2(-42, 42, -10, -64),
                                    Rand.GetRandomVector2(-30, 30, -250, -200),
                                    Rand.GetRandomFloat(0.25f, 0.75f), Rand.GetRandomInt(0, 4)), true);
                            }
                            if (pMan.recycleTotal[(int)ParticleTypes.Heat] > 0)
                            {
                                pMan.getRecycledParticle((int)ParticleTypes.Heat, 512).Reset(
                                    mapSeg[LAYER_MAP, i].Location * 2 + Rand.GetRandomVector2(-32, 32, -40, -75),
                                    Rand.GetRandomVector2(-50, 50, -400, -300),
                                    Rand.GetRandomFloat(1, 2));
                            }
                            else
                            {
                                pMan.AddParticle(new Heat(
                                    mapSeg[LAYER_MAP, i].Location * 2 + Rand.GetRandomVector2(-32, 32, -40, -75),
                                    Rand.GetRandomVector2(-50, 50, -400, -300), Rand.GetRandomFloat(1, 2)));
                            }
                            if (pMan.recycleTotal[(int)ParticleTypes.Hit] > 0)
                            {
                                pMan.getRecycledParticle((int)ParticleTypes.Hit, 512).Reset(
                                    mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(0, -64), Vector2.Zero,
                                    (int)ParticleSubTypes.QuietHit, 1);
                            }
                            else
                            {
                                pMan.AddParticle(new Hit(
                                    mapSeg[LAYER_MAP, i].Location * 2 + new Vector2(0, -64), Vector2.Zero,
                                    (int)ParticleSubTypes.QuietHit, 1));
                            }
                        }
                    }
                }
            }
            // A running key keeps a sparkle above the player; at expiry the block flag that key
            // opened is cleared, closing its blocks again.
            if (RedKeyTimer > 0.0f)
            {
                pMan.AddSparkleTrail(7, Game1.Characters[0].Location + new Vector2(0, -60));
                RedKeyTimer -= Game1.FrameTime;
                if (RedKeyTimer <= 0.0f) BlockStateFlags[12] = false;
            }
            if (YellowKeyTimer > 0.0f)
            {
                pMan.AddSparkleTrail(9, Game1.Characters[0].Location + new Vector2(0, -60));
                YellowKeyTimer -= Game1.FrameTime;
                if (YellowKeyTimer <= 0.0f) BlockStateFlags[14] = false;
            }
            if (BlueKeyTimer > 0.0f)
            {
                pMan.AddSparkleTrail(8, Game1.Characters[0].Location + new Vector2(0, -60));
                BlueKeyTimer -= Game1.FrameTime;
                if (BlueKeyTimer <= 0.0f) BlockStateFlags[13] = false;
            }
            #endregion
        }
        /// <summary>
        /// A particle collides with a blocking grid cell or, within the first 16 ledges, when it is
        /// below a ledge with flags 1 and at least two nodes. Larger Y is lower, so Y above the
        /// ledge line counts as a hit.
        /// </summary>
        public bool CheckParticleCol(Vector2 loc)
        {
            if (CheckCol(loc)) return true;
            for (int i = 0; i < 16 && i < ledges.Length; i++)
            {
                if (ledges[i].totalNodes > 1)
                {
                    if (ledges[i].flags == 1)
                    {
                        int sec = GetLedgeSec(i, loc.X);

                        if (sec > -1)
                            if (GetLedgeYLoc(i, sec, loc.X) < loc.Y)
                                return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Fade amount for drawing: during fade-in it falls from 1.1 toward 0, and during fade-out
        /// 1 − transOutFrame rises from 0 toward 1.
        /// </summary>
        public float GetTransVal()
        {
            if (transInFrame > 0) return transInFrame;
            else if (transOutFrame > 0) return 1 - transOutFrame;
            return 0;
        }
        /// <summary>
        /// Starts a fade-out when the player leaves by an open exit, but only while no fade is
        /// running and the player is not dying. No branch returns, so if several exits match in one
        /// call, the last match (down) sets TransDir.
        /// </summary>
        public void CheckTransitions(Character[] c)
        {
            if (transOutFrame <= 0 && transInFrame <= 0)
            {
                if (c[0].DyingFrame > 0) return;
                // The right edge is 32 pixels before the map end: with 20 cells that is X above
                // 1248, while moving right.
                if (c[0].Location.X > (xSize * 64) - 32 && c[0].Trajectory.X > 0)
                {
                    if (SetUpRightVector.X != 0f && SetUpRightVector.Y != 0f)
                    {
                        // Above and right of the marker takes the up-right exit; otherwise the
                        // plain right exit applies below exitDownMinimum.
                        if (c[0].Location.Y < SetUpRightVector.Y && c[0].Location.X > SetUpRightVector.X)
                        {
                            if (TransitionDestination[(int)TransitionDirection.UpRight] != "")
                            {
                                transOutFrame = 1.0f; TransDir = TransitionDirection.UpRight;
                            }
                        }
                        else if (TransitionDestination[(int)TransitionDirection.Right] != "" && c[0].Location.Y > exitDownMinimum)
                        {
                            transOutFrame = 1.0f; TransDir = TransitionDirection.Right;
                        }

                    }
                    else if (TransitionDestination[(int)TransitionDirection.Right] != "" && c[0].Location.Y > exitDownMinimum)
                    {
                        transOutFrame = 1.0f; TransDir = TransitionDirection.Right;
                    }
                }
                // The left edge is X below 80 while moving left, with the same up-left split as
                // the right side.
                if (c[0].Location.X < 80 && c[0].Trajectory.X < 0)
                {
                    if (SetUpLeftVector.X != 0 && SetUpLeftVector.Y != 0)
                    {
                        if (c[0].Location.Y < SetUpLeftVector.Y && c[0].Location.X < SetUpLeftVector.X)
                        {
                            if (TransitionDestination[(int)TransitionDirection.UpLeft] != "")
                            {
                                transOutFrame = 1.0f; TransDir = TransitionDirection.UpLeft;
                            }
                        }
                        else if (TransitionDestination[(int)TransitionDirection.Left] != "" && c[0].Location.Y > exitDownMinimum)
                        {
                            transOutFrame = 1.0f; TransDir = TransitionDirection.Left;
                        }
                    }
                    else if (TransitionDestination[(int)TransitionDirection.Left] != "" && c[0].Location.Y > exitDownMinimum)
                    {
                        transOutFrame = 1.0f; TransDir = TransitionDirection.Left;
                    }
                }
                // The down exit covers the horizontal band between SetDownYAndLetfX.X and
                // SetDownRightX, below SetDownYAndLetfX.Y, and is active only while SetDownRightX
                // is positive.
                if (SetDownRightX > 0)
                {
                    if (c[0].Location.X > SetDownYAndLetfX.X && c[0].Location.X < SetDownRightX)
                    {
                        if (c[0].Location.Y > SetDownYAndLetfX.Y)
                        {
                            if (TransitionDestination[(int)TransitionDirection.Down] != "")
                            {
                                transOutFrame = 1.0f; TransDir = TransitionDirection.Down;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills all five background entries; index 4 is the one named "hell".
        /// </summary>
        private void ReadBackgroundInfo()
        {
            BackgroundTexInfo[0] = new BackgroundTex(0, 0, new Vector2(1920,1080), "mountain");
            BackgroundTexInfo[1] = new BackgroundTex(0, 1, new Vector2(1920, 1080), "sunset");
            BackgroundTexInfo[2] = new BackgroundTex(0, 2, new Vector2(1920, 1080), "hills");
            BackgroundTexInfo[3] = new BackgroundTex(0, 3, new Vector2(1920, 1080), "rocky");
            BackgroundTexInfo[4] = new BackgroundTex(0, 4, new Vector2(1920, 1080), "hell");
        }

        /// <summary>
        /// Loads the map the current exit leads to and resets per-level state. The order matters:
        /// the score is taken before Score is zeroed, path is set before Read, and the direction
        /// flags from the map being left are used before they are cleared.
        /// </summary>
        public void ClearMapData(ParticleManager pMan)
        {
            Game1.highScoresUI.GetTheScore();
            path = TransitionDestination[(int)TransDir];
            Read();
            // Remaps the arrival direction, for example an up-left exit arriving as plain left
            // when leftUpToDown is set.
            if (leftUpToDown && TransDir == TransitionDirection.UpLeft) TransDir = TransitionDirection.Left;
            else if (leftDownToUp && TransDir == TransitionDirection.Left) TransDir = TransitionDirection.UpLeft;
            else if (RightUpToDown && TransDir == TransitionDirection.UpRight) TransDir = TransitionDirection.Right;
            else if (RightDownToUp && TransDir == TransitionDirection.Right) TransDir = TransitionDirection.UpRight;
            leftUpToDown = false; leftDownToUp = false; RightUpToDown = false; RightDownToUp = false;
            // The arrival direction is saved only while the player is alive.
            if(Game1.Characters[0].HP > 0)
            {
                Game1.CurrentSaveState.Transition = (int)TransDir;
            }
            // Starting at 1.1 keeps the new map fully covered for a moment before it fades in.
            transInFrame = 1.1f;
            
            // Slot 0 (the player) is kept and every other character is removed.
            for (int i = 1; i < c.Length; i++) c[i] = null;
            pMan.Reset();
            Game1.iManager.CheckForLeftDrops();
            Game1.iManager.ClearItemCache();
            Game1.iManager.Reset();
            Game1.iManager.ClearPlatforms();
            Game1.iManager.RemoveDuplicateDrops();
            
            // for the really old maps
            SetDownRightX = 0;
            SetDownYAndLetfX.X = 0;
            SetDownYAndLetfX.Y = 0;
            SetUpLeftVector.X = 0;
            SetUpLeftVector.Y = 0;
            SetUpRightVector.X = 0;
            SetUpRightVector.Y = 0;
            
            exitDownMinimum = 0;

            Bucket = null;
            Game1.Glow = 0.15f;
            Water=0;
            
            CurrentTime = 0;
            Game1.Score = 0;
            Game1.LevelTime = 0;
            Game1.LevelTimeString = "00";

            ScoreMultiplier = 1;
            ScoreMultiplierString = "1";
            ThingsDestroyed = 0;
            ThingsToDestroy = 0;
            EverythingDestroyed = false;
            
            // Read already cleared these through Reset; this clears them again after the direction
            // remap.
            for (int tCount = 0; tCount < TransitionDestination.Length; tCount++)
                TransitionDestination[tCount] = "";
            
            Game1.iManager.placeDroppedItems(path);
            pMan.AddShotsAndHits();
            
            // LevelsCompleted rises with CurrentLevel only while below NumberOfLevels, so the
            // final level increment does not raise it.
            Game1.CurrentLevel++;
            if (Game1.LevelsCompleted < Game1.CurrentLevel &&
                Game1.CurrentLevel < Game1.NumberOfLevels)
                Game1.LevelsCompleted = Game1.CurrentLevel;
            GC.Collect(); // Press the trash
            // Death is handled after the next map has loaded and all counters are reset.
            if (Game1.Characters[0].HP <= 0)
            {
                Game1.Menu.Die();
            }
        }

        /// <summary>
        /// Creates 128 map flags; loadGlobalFlags expects this to have run, since it writes into
        /// GlobalFlags.Flags.
        /// </summary>
        public void ResetGlobalFlags()
        {
            GlobalFlags = new MapFlags(128);
        }

        public void loadGlobalFlags()
        {
            // With no saved map status, the current flags are left unchanged.
            if (Game1.CurrentSaveState.MapsStatus != null)
            {
                for (int i = 0; i < 128; i++)
                {
                    GlobalFlags.Flags[i] = Game1.CurrentSaveState.MapsStatus[i];
                }
            }
        }

        /// <summary>
        /// Rebuilds every per-map array from the current size fields, so callers set xSize, ySize
        /// and the counts before calling, as Read does. It also re-reads the three definition
        /// sources and links c to Game1.Characters.
        /// </summary>
        public void Reset()
        {
            CurrentBackTexture = 0;
            prepopulationDone = false;
            Water = 0;
            CurrentTime = 0;

            ThingsDestroyed = 0;
            ThingsToDestroy = 0;
            ScoreMultiplier = 1;
            ScoreMultiplierString = "1";

            ResetBlockStateFlags();
            segDef = new SegmentDefinition[512];
            AnimSegDef = new AnimatedMapSegment[64];
            mapSeg = new MapSegment[3, SegmentsPerLayer];
            col = new int[(int)xSize, (int)ySize];
            ledges = new Ledge[NumberOfLedges];
            for (int i = 0; i < NumberOfLedges; i++)
                ledges[i] = new Ledge();
            mapPaths = new MapPath[NumberOfMapPaths];
            for (int i = 0; i < NumberOfMapPaths; i++)
                mapPaths[i] = new MapPath();
            for (int i = 0; i < TransitionDestination.Length; i++)
                TransitionDestination[i] = "";
            c = Game1.Characters;
            xPixels = xSize * 64;
            yPixels = ySize * 64;

            for (int i = 0; i < Scripts.Length; i++) Scripts[i] = "";
            
            ReadSegmentDefinitions();
            ReadAnimationDefinitions();
            ReadBackgroundInfo();
            
        }

        private void ResetBlockStateFlags()
        {
            for (int i = 0; i < BlockStateFlags.Length; i++)
            {
                BlockStateFlags[i] = false;
            }
        }
        /// <summary>
        /// Fills the whole map with ParticleLevel × 10 particles of one type (100 at the default
        /// rate), so weather does not start empty.
        /// </summary>
        private void prepopulateParticles(string type, ParticleManager pMan)
        {
            prepopulationDone = true;
            if (type == "Fog")
            {
                for (int i = 0; i < ParticleLevel*10; i++)
                {
                    pMan.AddParticle(new PririRex.Particles.Fog(
                        Rand.GetRandomVector2(0, xPixels, 0, yPixels)));
                }
            }
            if (type == "SmallLeaf")
            {
                for (int i = 0; i < ParticleLevel * 10; i++)
                {
                    pMan.AddParticle(new PririRex.Particles.SmallLeaf(
                        Rand.GetRandomVector2(0, xPixels, 0, yPixels)));
                }
            }
            if (type == "Mote")
            {
                for (int i = 0; i < ParticleLevel * 10; i++)
                {
                    pMan.AddParticle(new PririRex.Particles.Mote(
                        Rand.GetRandomVector2(0, xPixels, 0, yPixels), moteRGBA[0], moteRGBA[1], moteRGBA[2], moteRGBA[3]));
                }
            }
            if (type == "Snow")
            {
                for (int i = 0; i < ParticleLevel * 10; i++)
                {
                    pMan.AddParticle(new PririRex.Particles.Snow(
                        Rand.GetRandomVector2(0, xPixels, 0, yPixels)));
                }
            }
        }

        /// <summary>
        /// Activates every Door item with the value 100 once all required targets are destroyed.
        /// </summary>
        private void OpenTheExit()
        {
            foreach (Item I in Game1.iManager.Items)
            {
                if (I is Door) I.ScriptActivate(100);
            }
        }

        /// <summary>
        /// Runs once at the start of a fade-out and switches the game to bonus mode.
        /// </summary>
        private void DoBonus()
        {
            Game1.ResetBonus();
            Game1.GameMode = GameModes.Bonus;
            
        }

        /// <summary>
        /// Flips one block flag, changing whether CheckCol treats cells of that value as solid;
        /// BlockType must be between 0 and 23.
        /// </summary>
        public void AlterBlockState(int BlockType)
        {
            if (BlockStateFlags[BlockType] == true)
            {
                BlockStateFlags[BlockType] = false;
            }
            else BlockStateFlags[BlockType] = true;
        }
    }
}
