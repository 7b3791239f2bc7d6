/*
 * Keeps a process-wide static map from shape names to file paths stored relative to StartUpPath,
 * and turns sets of GraphicsPath objects into preview bitmaps or rescaled paths. GetShapePath
 * resolves a name to a full path only when the name is mapped and its file exists. GetPaths
 * gathers the Path of each PathMember into an array, which GetImage or GetFitPaths can then take.
 * GetImage works on shifted clones and draws them with one shared pen, while GetFitPaths scales
 * the paths it is given in place.
 */
#region
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Drawing2D;
using BeldeMex.Model;
#endregion

namespace BeldeMex.Drawing.Style
{
    [Serializable]
    public class CustomShapeBank
    {
        /// <summary>
        /// Static, so every caller shares one map; the CustomShape setter replaces the whole map
        /// rather than merging into it.
        /// </summary>
        private static Dictionary<string, string> _CustomShape = new Dictionary<string, string>();

        public static Dictionary<string, string> CustomShape
        {
            get { return CustomShapeBank._CustomShape; }
            set { CustomShapeBank._CustomShape = value; }
        }


        public static string StartUpPath = "";


        /// <summary>
        /// Returns null when the name is not a key or when the joined file does not exist, so a
        /// non-null result always names an existing file.
        /// </summary>
        public static string GetShapePath(string value)
        {
            if (!_CustomShape.ContainsKey(value))
            {
                return null;
            }

            if (!File.Exists(Path.Combine(StartUpPath, _CustomShape[value])))
            {
                return null;
            }

            // The stored value is a path relative to StartUpPath, joined in the way of this system.
            return Path.Combine(StartUpPath, _CustomShape[value]);

        }


        public static Image GetImage(GraphicsPath[] paths)
        {
            if (paths == null)
            {
                return null;
            }


            // -1 marks a bound as not yet taken, so the first point seen seeds each minimum.
            float minX = -1, minY = -1, maxX = -1, maxY = -1;

            for (int j = 0; j < paths.Length; j++)
            {
                for (int i = 0; i < paths[j].PointCount; i++)
                {
                    PointF p = paths[j].PathPoints[i];

                    if (minX == -1)
                    {
                        minX = p.X;
                    }
                    else if (p.X < minX)
                    {
                        minX = p.X;
                    }

                    if (minY == -1)
                    {
                        minY = p.Y;
                    }
                    else if (p.Y < minY)
                    {
                        minY = p.Y;
                    }
                }
            }

            // Shifting by (-minX, -minY) moves the smallest coordinates to the origin; with
            // minimums (30, 40) the point (30, 40) becomes (0, 0). Clones are shifted, so the
            // caller's paths are not changed.
            Matrix m = new Matrix();
            m.Translate(-minX, -minY);
            GraphicsPath[] newPaths = new GraphicsPath[paths.Length];

            for (int i = 0; i < paths.Length; i++)
            {
                newPaths[i] = paths[i].Clone() as GraphicsPath;
                newPaths[i].Transform(m);
            }

            // The maximums are measured on the shifted clones, so they equal the drawing's width
            // and height.
            for (int j = 0; j < newPaths.Length; j++)
            {
                for (int i = 0; i < newPaths[j].PointCount; i++)
                {
                    PointF p = newPaths[j].PathPoints[i];

                    if (maxX == -1)
                    {
                        maxX = p.X;
                    }
                    else if (p.X > maxX)
                    {
                        maxX = p.X;
                    }

                    if (maxY == -1)
                    {
                        maxY = p.Y;
                    }
                    else if (p.Y > maxY)
                    {
                        maxY = p.Y;
                    }
                }
            }

            // Two pixels of margin are added to the rounded extents; maximums of (100.4, 50.6)
            // give a 102 by 53 bitmap.
            Image img = new Bitmap(Convert.ToInt32(maxX) + 2, Convert.ToInt32(maxY) + 2);
            Graphics g = Graphics.FromImage(img);
            g.Clear(Color.White);

            for (int i = 0; i < newPaths.Length; i++)
            {
                // Every path is stroked with the shared black pen 10 pixels wide.
                g.DrawPath(_drawPen, newPaths[i]);
            }

            g.Dispose();
            return img;
        }


        /// <summary>
        /// Returns null for a null list and an empty array for an empty one; the array's order
        /// matches the members.
        /// </summary>
        public static GraphicsPath[] GetPaths(List<PathMember> members)
        {
            if (members == null)
            {
                return null;
            }

            GraphicsPath[] paths = new GraphicsPath[members.Count];

            for (int i = 0; i < members.Count; i++)
            {
                paths[i] = members[i].Path;
            }

            return paths;
        }


        /// <summary>
        /// Scales by new size over old size on each axis; going from 100 by 50 to 200 by 25 gives
        /// factors 2 and 0.5. The given paths are transformed in place and the same array is
        /// returned.
        /// </summary>
        public static GraphicsPath[] GetFitPaths(GraphicsPath[] paths, SizeF oldSize, SizeF nowSize)
        {
            Matrix m = new Matrix();
            m.Scale(nowSize.Width / oldSize.Width, nowSize.Height / oldSize.Height);

            for (int i = 0; i < paths.Length; i++)
            {
                paths[i].Transform(m);
            }

            return paths;
        }

        private static Pen _drawPen = new Pen(Color.Black, 10);
    }
}
