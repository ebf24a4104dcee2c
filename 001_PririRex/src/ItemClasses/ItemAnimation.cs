/*
 * Loads and saves an item's animation as a binary .iaf file under data/, built from a fixed set of
 * 32 frames that each hold their parts. Reset must run first because Read and Write both walk the
 * frame array it allocates; both constructors call it. Read and Write use the same field order, so
 * a change to one must be matched in the other or existing files will be read out of step.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Particles;
using PririRex.MapClasses;
using PririRex.CharClasses;

namespace PririRex.ItemClasses
{
    /// <summary>
    ///     ItemAnimations are what define the way items are drawn. They consist of
    ///     ItemFrames. 
    /// </summary>
    public class ItemAnimation
    {
        public String Path;
      

        /// <summary>
        /// Holds 32 entries after Reset; the file stores no frame count, so this length is part of
        /// the format.
        /// </summary>
        private ItemFrame[] itemFrames;

        public int ItemSheetIndex;
        /// <summary>
        /// Not stored in the file; it keeps the value Reset gives it.
        /// </summary>
        public string ItemSheetName;
        public int SheetBlockSizeX;
        public int SheetBlockSizeY;
        public int NoOfItemsAcrossSheet;
        public int NoOfItemsDownSheet;
        
        public ItemAnimation()
        {
            Reset();
        }

        public ItemAnimation(String loadPath)
        {
            Reset();
           
            Path = loadPath;
            Read();
        }
        public ItemFrame[] ItemFrames
        {
            get
            {
                return itemFrames;
            }
        }
        public void Read()
        {


            BinaryReader r;
            try
            {
                // If the file can't be opened, every field keeps its reset value and Path is set
                // to "No File" for callers to see.
                r = new BinaryReader(File.Open(@"data/" + Path + ".iaf", FileMode.Open, FileAccess.Read));
            }
            catch
            {
                Path = "No File";
                return;
            }

            // Closed even when a short or older file runs out before the last read.
            try
            {
                // Path is replaced by the string stored in the file, which Write sets to the name
                // used to save it.
                Path = r.ReadString();
                ItemSheetIndex = r.ReadInt32();
                SheetBlockSizeX = r.ReadInt32();
                SheetBlockSizeY = r.ReadInt32();
                NoOfItemsAcrossSheet = r.ReadInt32();
                NoOfItemsDownSheet = r.ReadInt32();

                for (int i = 0; i < itemFrames.Length; i++)
                {
                    itemFrames[i].name = r.ReadString();
                    itemFrames[i].Duration = r.ReadInt32();
                    itemFrames[i].AnimEvent = r.ReadInt32();
                    itemFrames[i].Active = r.ReadBoolean();
           
                   

                    // The part count comes from ItemFrame, not from the file, so each frame reads
                    // exactly as many parts as Write wrote for it.
                    for (int m = 0; m < itemFrames[i].Parts.Length; m++)
                    {
                        ItemPart p = itemFrames[i].Parts[m];
                        p.Index = r.ReadInt32();
                        p.Location.X = r.ReadSingle();
                        p.Location.Y = r.ReadSingle();
                        p.Rotation = r.ReadSingle();
                        p.Scaling.X = r.ReadSingle();
                        p.Scaling.Y = r.ReadSingle();
                        p.Flip = r.ReadInt32();


                    }

                }
            }
            finally
            {
                r.Close();
            }
            Console.WriteLine("Loaded.");


        }
        public void Write()
        {
            // FileMode.Create replaces any existing file of the same name.
            BinaryWriter w = new BinaryWriter(File.Open(@"data/" + Path + ".iaf", FileMode.Create));

            //File Header Info!
            w.Write(Path);
            w.Write(ItemSheetIndex);
            w.Write(SheetBlockSizeX);
            w.Write(SheetBlockSizeY);
            w.Write(NoOfItemsAcrossSheet);
            w.Write(NoOfItemsDownSheet);  
            

            // Every frame is written, active or not, so each file always holds all 32 frames.
            for (int i = 0; i < itemFrames.Length; i++)
            {
                ItemFrame f = itemFrames[i];

                w.Write(f.name);
                w.Write(f.Duration);
                w.Write(f.AnimEvent);
                w.Write(f.Active);

               

                for (int m = 0; m < itemFrames[i].Parts.Length; m++)
                {
                    ItemPart p = itemFrames[i].Parts[m];

                    w.Write(p.Index);
                    w.Write(p.Location.X);
                    w.Write(p.Location.Y);
                    w.Write(p.Rotation);
                    w.Write(p.Scaling.X);
                    w.Write(p.Scaling.Y);
                    w.Write(p.Flip);


                }
            }

            w.Close();
            Console.WriteLine("Saved");
        }
        public void Reset()
        {
            Path = String.Empty;
            ItemSheetName = "ItemParts";
            itemFrames = new ItemFrame[32];
            for (int i = 0; i < itemFrames.Length; i++)
                itemFrames[i] = new ItemFrame();
      
           
        }

    }
}
