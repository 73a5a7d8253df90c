using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace HeatMap_Calc
{
    /// <summary>
    /// Draws the recorded gaze points into transparent PNGs of the screen's size under YOUR_RECORD:
    /// the heat map (_HM), the path from point to point (_Line) and the gaze plot (_Plot).
    /// The points are screen pixels with the origin at the bottom-left, as Input.mousePosition
    /// gives them; the images have their origin at the top-left, so y is flipped.
    /// </summary>
    public class Calc_Class
    {
        const int radius = 50;  //注視点1つがヒートマップ上で広がる半径(px)

        /// <param name="pos">注視座標。[i,0]=x, [i,1]=y</param>
        /// <param name="resolution">画面サイズ。[0]=幅, [1]=高さ</param>
        /// <param name="count">posの点の数</param>
        /// <param name="exclude">除外する値。ヒートの最大を255としたとき、これ未満の所は透明のまま</param>
        /// <param name="heatmap">ヒートマップを作る</param>
        /// <param name="line">視線の軌跡を作る</param>
        /// <param name="plot">注視点のプロットを作る</param>
        /// <param name="playDate">日付。ファイル名の頭</param>
        /// <param name="name">ファイル名で日付の後に付ける名前("" なら付けない)</param>
        public void Calc(int[,] pos, int[] resolution, int count, int exclude, bool heatmap, bool line, bool plot, string playDate, string name)
        {
            int width = resolution[0];
            int height = resolution[1];

            // The log task that creates this folder runs alongside, so it may not exist yet.
            string path = UnityEngine.Application.dataPath + "/../YOUR_RECORD/";
            Directory.CreateDirectory(path);
            path += playDate + name;

            if (heatmap)
            {
                // Each point adds 1 at its centre, falling to 0 at radius.
                float[,] heat = new float[width, height];
                float max = 0f;
                for (int i = 0; i < count; i++)
                {
                    int px = pos[i, 0];
                    int py = height - 1 - pos[i, 1];
                    for (int x = Math.Max(px - radius, 0); x <= Math.Min(px + radius, width - 1); x++)
                    {
                        for (int y = Math.Max(py - radius, 0); y <= Math.Min(py + radius, height - 1); y++)
                        {
                            int d2 = (x - px) * (x - px) + (y - py) * (y - py);
                            if (d2 < radius * radius)
                            {
                                heat[x, y] += 1f - (float)d2 / (radius * radius);
                                if (heat[x, y] > max) max = heat[x, y];
                            }
                        }
                    }
                }

                Bitmap bmp = new Bitmap(width, height);
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        if (heat[x, y] == 0f || heat[x, y] * 255f < max * exclude) continue;
                        // 0:blue -> 255:green -> 510:red
                        int c = (int)(heat[x, y] / max * 510f);
                        int a = (int)(heat[x, y] / max * 155f) + 100;
                        bmp.SetPixel(x, y, c < 255 ? Color.FromArgb(a, 0, c, 255 - c) : Color.FromArgb(a, c - 255, 510 - c, 0));
                    }
                }
                bmp.Save(path + "_HM.png", ImageFormat.Png);
                bmp.Dispose();
            }

            if (line)
            {
                Bitmap bmp = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bmp);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Pen pen = new Pen(Color.FromArgb(200, 255, 0, 0), 3f);
                for (int i = 1; i < count; i++)
                {
                    g.DrawLine(pen, pos[i - 1, 0], height - 1 - pos[i - 1, 1], pos[i, 0], height - 1 - pos[i, 1]);
                }
                pen.Dispose();
                g.Dispose();
                bmp.Save(path + "_Line.png", ImageFormat.Png);
                bmp.Dispose();
            }

            if (plot)
            {
                Bitmap bmp = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(bmp);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                SolidBrush brush = new SolidBrush(Color.FromArgb(80, 0, 0, 255));
                for (int i = 0; i < count; i++)
                {
                    g.FillEllipse(brush, pos[i, 0] - 5, height - 1 - pos[i, 1] - 5, 10, 10);
                }
                brush.Dispose();
                g.Dispose();
                bmp.Save(path + "_Plot.png", ImageFormat.Png);
                bmp.Dispose();
            }
        }
    }
}
