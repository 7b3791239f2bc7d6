/*
 * Runs the File menu of the main window: it saves and opens projects, keeps the recent-project
 * list, exports images, prints, and saves or places custom shapes. Projects go through a
 * ProjectIOOper from ProjectIO, whose savers and loaders are added in the same order, so loaded
 * data has the container at index 0 and the setting at index 1. Saving or opening records the path
 * with RecentlyProject, and ShowFileLists then rebuilds the Recent and Place shape submenus.
 * Opening replaces Container and Setting and calls Rebuild so that every part is recreated on the
 * loaded data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Tool;
using BeldeMex.IO;
using BeldeMex.Model;

namespace BeldeMex.Designer
{
    /// <summary>
    /// 文件：新建、打开、保存、最近项目、导出图像、打印与自定义图形
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Kept as a field because ShowFileLists clears and refills its items after every save or
        /// open.
        /// </summary>
        private ToolStripMenuItem _recent = new ToolStripMenuItem("Recent");
        /// <summary>
        /// Refilled by ShowFileLists from CustomShapeBank.CustomShape, including after SaveShape
        /// adds an entry.
        /// </summary>
        private ToolStripMenuItem _shapes = new ToolStripMenuItem("Place shape");

        private void BuildFileMenu()
        {
            // The recent list lives in BeldeMex.ini in the program directory. This item info goes
            // with that path to RecentlyProject.Initialize, which has to run before ShowFileLists
            // reads RecentlyProject.Recently at the end of this method.
            RecentlyItemInfo info = new RecentlyItemInfo();
            info.ItemName = "Recent";
            info.SubitemKey = "Names";
            info.SubitemValue = "Paths";
            RecentlyProject.Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeldeMex.ini"), info);
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New", null, (s, e) => NewProject());
            file.DropDownItems.Add("Open...", null, (s, e) =>
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "BeldeMex (*.bdm)|*.bdm";
                if (dialog.ShowDialog(this) == DialogResult.OK) OpenProject(dialog.FileName);
            });
            // A project that has never been saved or opened has no ProjectPath, so Save falls back
            // to Save As. Otherwise it overwrites the path that SaveProject or OpenProject stored
            // in the setting.
            file.DropDownItems.Add("Save", null, (s, e) => { if (Setting.ProjectPath == null) SaveAs(); else SaveProject(Setting.ProjectPath); });
            file.DropDownItems.Add("Save As...", null, (s, e) => SaveAs());
            file.DropDownItems.Add(_recent);
            file.DropDownItems.Add("Export...", null, (s, e) =>
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "PNG|*.png|JPEG|*.jpg|BMP|*.bmp";
                // The image format comes from the extension of the chosen name in Export, not from
                // the filter index.
                if (dialog.ShowDialog(this) == DialogResult.OK) Export(dialog.FileName);
            });
            file.DropDownItems.Add("Print preview", null, (s, e) =>
            {
                PrintPreviewDialog dialog = new PrintPreviewDialog();
                // Each dialog gets a new PrintDocument, so its page handler draws with the
                // UseObject that is current at that moment.
                dialog.Document = PrintDocument();
                dialog.ShowDialog(this);
            });
            file.DropDownItems.Add("Print...", null, (s, e) =>
            {
                PrintDialog dialog = new PrintDialog();
                dialog.Document = PrintDocument();
                if (dialog.ShowDialog(this) == DialogResult.OK) dialog.Document.Print();
            });
            // The name is the shape count plus one. With Shape1 and Shape3 registered the count is
            // 2, so the name is Shape3 and SaveShape writes that file again and replaces its
            // entry.
            file.DropDownItems.Add("Save selection as shape", null, (s, e) => SaveShape("Shape" + (CustomShapeBank.CustomShape.Count + 1)));
            file.DropDownItems.Add(_shapes);
            // The Edit menu was inserted at index 0 in the constructor, so this puts File before
            // Edit.
            MainMenu.Items.Insert(0, file);
            ShowFileLists();
        }

        private void SaveAs()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "BeldeMex (*.bdm)|*.bdm";
            // A cancelled dialog leaves the path and the drawing unchanged.
            if (dialog.ShowDialog(this) == DialogResult.OK) SaveProject(dialog.FileName);
        }

        /// <summary>
        /// 工程文件：容器与设置，保存与读取的顺序相同
        /// </summary>
        private static ProjectIOOper ProjectIO()
        {
            // A new operator is built for each call. The loaders must stay in the savers' order
            // because OpenProject reads data.Data by index: 0 is the DrawContainer and 1 is the
            // PaintSetting.
            ProjectIOOper io = new ProjectIOOper();
            io.Savers.Add(new FileSaveOperCon { Saver = new ContainerSaver() });
            io.Savers.Add(new FileSaveOperCon { Saver = new PaintSettingSaver() });
            io.Loaders.Add(new FileLoadOperCon { Loader = new ContainerLoader() });
            io.Loaders.Add(new FileLoadOperCon { Loader = new PaintSettingLoader() });
            return io;
        }

        internal void SaveProject(string fileName)
        {
            // The path is set before saving, so the stored setting carries the file it was saved
            // to.
            Setting.ProjectPath = fileName;
            DataContainer data = DataContainer.Create();
            // Container goes first and Setting second, matching the saver order in ProjectIO.
            data.Data.Add(Container);
            data.Data.Add(Setting);
            ProjectIO().Save(data, fileName);
            Opened(fileName);
        }

        internal void OpenProject(string fileName)
        {
            DataContainer data;
            try
            {
                data = ProjectIO().Load(fileName);
            }
            catch (Exception e) when (e is FileTypeNotRightException || e is CompressException || e is IOException || e is InvalidDataException)
            {
                // A wrong or missing file is told to the user and the current drawing is kept.
                MessageBox.Show(this, fileName + "\r\n" + e.Message, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // These casts depend on the loader order. ProjectPath is then reset to the file
            // actually opened, so a later Save writes back to it even if the stored path was
            // different.
            Container = (DrawContainer)data.Data[0];
            Setting = (PaintSetting)data.Data[1];
            Setting.ProjectPath = fileName;
            // Rebuild disposes the parts built on the old container and setting and recreates them
            // on the loaded ones.
            Rebuild();
            Opened(fileName);
        }

        internal void NewProject()
        {
            // The old parts are disposed while they still exist. Setting is then set to null,
            // which makes CreateParts build a default PaintSetting and an empty DrawContainer
            // sized from the 800x600 canvas set next.
            DisposeParts();
            Setting = null;
            Canvas.Size = new Size(800, 600);
            CreateParts();
            FitCanvas();
            // Refreshes the history list from the recorder that CreateParts has just made.
            ShowHistory(true);
            Text = "BeldeMex";
        }

        private void Opened(string fileName)
        {
            // The entry name is the file name without its extension, so C:\work\plan.bdm is listed
            // as plan.
            RecentlyProject.AddProject(Path.GetFileNameWithoutExtension(fileName), fileName);
            ShowFileLists();
            // The title shows the setting's ProjectName with the full path, not the file name.
            Text = "BeldeMex - " + Setting.ProjectName + " (" + fileName + ")";
        }

        /// <summary>
        /// File 菜单中的最近项目与自定义图形列表
        /// </summary>
        private void ShowFileLists()
        {
            _recent.DropDownItems.Clear();
            foreach (KeyValuePair<string, string> project in RecentlyProject.Recently)
            {
                // Copied into a loop-local variable so that each menu item's lambda opens its own
                // path.
                string path = project.Value;
                // The item text is the entry name, two spaces, then the full path.
                _recent.DropDownItems.Add(project.Key + "  " + path, null, (s, e) => OpenProject(path));
            }
            _shapes.DropDownItems.Clear();
            foreach (string name in CustomShapeBank.CustomShape.Keys)
            {
                // Same per-item capture as above, so each item places its own shape.
                string n = name;
                _shapes.DropDownItems.Add(n, null, (s, e) => PlaceShape(n));
            }
        }

        /// <summary>
        /// 按扩展名导出为 PNG、JPEG 或 BMP
        /// </summary>
        internal void Export(string fileName)
        {
            // Lower-casing makes the match case-insensitive. ".jpg" and ".jpeg" give JPEG and
            // ".bmp" gives BMP; anything else, including ".png" or no extension, gives PNG. For
            // example, "a.JPEG" becomes ".jpeg" and is saved as JPEG.
            string extension = Path.GetExtension(fileName).ToLower();
            ImageFormat format = extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg : extension == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png;
            ImageSaver saver = new ImageSaver();
            saver.DisplaySetting = new ImageDisplaySetting();
            // The image size is Setting.Width by Setting.Height truncated to int (for example,
            // 800.7 gives 800), not the zoomed NowWidth and NowHeight.
            saver.Save(fileName, format, Setting, Container, (int)Setting.Width, (int)Setting.Height);
        }

        internal PrintDocument PrintDocument()
        {
            PrintDocument document = new PrintDocument();
            document.DocumentName = Setting.ProjectName;
            ImagePrinter printer = new ImagePrinter(UseObject);
            // HasMorePages is left at its default of false, so each print job is one page drawn by
            // ImagePrinter.
            document.PrintPage += (s, e) => printer.Print(e.Graphics);
            // The canvas is repainted once printing ends.
            document.EndPrint += (s, e) => Canvas.Invalidate();
            return document;
        }

        /// <summary>
        /// 把选中的图形存为自定义图形文件，并登记到自定义图形库
        /// </summary>
        internal void SaveShape(string name)
        {
            // With nothing selected, no file is written and no entry is added.
            if (Selector.UnitMembers.Count == 0)
            {
                return;
            }
            // The bank stores the relative path, and the file is written under StartUpPath. This
            // is the same Resources/Shapes layout that FillBanks scans at start-up.
            string relative = Path.Combine("Resources", "Shapes", name + ".shape");
            ProjectIOOper io = new ProjectIOOper();
            io.Savers.Add(new FileSaveOperCon { Saver = new CustomShapeSaver() });
            io.Savers.Add(new FileSaveOperCon { Saver = new CustomShapeSizeSaver() });
            DataContainer data = DataContainer.Create();
            // The data order is the selected paths, then the canvas size they were drawn at. The
            // two loaders in PlaceShape read them back in that order.
            data.Data.Add(CustomShapeBank.GetPaths(Selector.UnitMembers));
            data.Data.Add(new SizeF(Setting.NowWidth, Setting.NowHeight));
            io.Save(data, Path.Combine(CustomShapeBank.StartUpPath, relative));
            // Assigning through the indexer replaces an existing entry of the same name instead of
            // throwing.
            CustomShapeBank.CustomShape[name] = relative;
            ShowFileLists();
        }

        /// <summary>
        /// 读出自定义图形，按画布大小缩放后由一次点击放置
        /// </summary>
        internal void PlaceShape(string name)
        {
            ProjectIOOper io = new ProjectIOOper();
            io.Loaders.Add(new FileLoadOperCon { Loader = new CustomShapeLoader() });
            io.Loaders.Add(new FileLoadOperCon { Loader = new CustomShapeSizeLoader() });
            // GetShapePath turns the shape name into the file location, which the two loaders read
            // as paths then size.
            DataContainer data = io.Load(CustomShapeBank.GetShapePath(name));
            // The stored paths are scaled from the size they were saved at to the current NowWidth
            // x NowHeight.
            GraphicsPath[] paths = CustomShapeBank.GetFitPaths((GraphicsPath[])data.Data[0], (SizeF)data.Data[1], new SizeF(Setting.NowWidth, Setting.NowHeight));
            // Switching to Draw makes the next canvas click go to the Guide, which places the
            // shape.
            Mode = "Draw";
            // The key is passed by reference. Its value after the call is not read here.
            int key = -1;
            Guide.DrawCustomShape(paths, ref key);
        }
    }
}
