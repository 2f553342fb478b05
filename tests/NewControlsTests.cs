/*
 * Checks TreeViewWithPaint's skinned rows and its links to the custom scroll bars, plus how it
 * sets image indexes by level and draws rows with no skin images. The first test shows a real
 * form, lets it paint for 1.5 seconds and reads pixels from the screen. The second test works on a
 * control that is never shown, through a subclass that exposes OnDrawNode.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using HCustomScrollBar;
using NewControls;
using VCustomScrollBar;
using Xunit;

public class NewControlsTests
{
    /// <summary>
    /// A 12x12 solid-colour bitmap serves as a skin, so a screen pixel shows which skin painted a
    /// row.
    /// </summary>
    static Bitmap Skin(Color c)
    {
        var b = new Bitmap(12, 12);
        using (var g = Graphics.FromImage(b)) g.Clear(c);
        return b;
    }

    [Fact]
    public void TreeShowsSkinnedNodesAndDrivesBars()
    {
        var f = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
        // With HideSelection false, the selected row keeps its selected skin even when the tree
        // lacks focus.
        var t = new TreeViewWithPaint { Location = new Point(0, 0), Size = new Size(200, 100), HideSelection = false };
        Bitmap plain = Skin(Color.Gray), selected = Skin(Color.Blue);
        t.ImagePlus = t.ImageMinus = t.ImageFolder = plain;
        t.LeftImageOver = t.MidImageOver = t.RightImageOver = t.LeftImageDown = t.MidImageDown = t.RightImageDown = plain;
        // Only the selected-row skins are blue; every other skin is gray.
        t.LeftImageSelcected = t.MidImageSelcected = t.RightImageSelcected = selected;
        // Thirty rows overflow the tree's 100-pixel height.
        for (int i = 0; i < 30; i++)
            t.Nodes.Add("node" + i);
        t.Nodes[0].Nodes.Add("child");
        t.Nodes[0].Expand();
        var v = new VScrollBarEx { Maximum = 5000 };
        var h = new HScrollBarEx();
        f.Controls.AddRange(new Control[] { t, v, h });
        f.Show();
        t.SetVScrollBar(v);
        t.SetHScrollBar(h);
        t.SelectedNode = t.Nodes[1];
        var sw = Stopwatch.StartNew();
        // Painting happens in the message loop, so messages are pumped for 1.5 seconds before the
        // screen is read.
        while (sw.ElapsedMilliseconds < 1500) { Application.DoEvents(); Thread.Sleep(10); }

        // The selected row is painted with the selected skin.
        Rectangle row = t.RectangleToScreen(new Rectangle(0, t.Nodes[1].Bounds.Top, t.Width - 20, t.Nodes[1].Bounds.Height));
        // The row is copied from the screen without its right 20 pixels, and the pixel at its
        // middle must be blue.
        var shot = new Bitmap(row.Width, row.Height);
        using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(row.Location, Point.Empty, row.Size);
        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(row.Width / 2, row.Height / 2).ToArgb());
        // The bars sit beside and below the tree; the native window reports no scroll bar here
        // (GetWindowLong answers 0 under Mono), so the tree keeps its own bars hidden.
        Assert.Equal(new Point(t.Right, t.Top), v.Location);
        Assert.Equal(t.Height, v.Height);
        Assert.False(v.Visible);
        Assert.False(h.Visible);
        f.Close();
    }

    /// <summary>
    /// Exposes the protected OnDrawNode so rows can be drawn into a bitmap without showing the
    /// tree.
    /// </summary>
    class Tree : TreeViewWithPaint
    {
        public void Draw(Graphics g, TreeNode n) { OnDrawNode(new DrawTreeNodeEventArgs(g, n, n.Bounds, TreeNodeStates.Hot)); }
    }

    [Fact]
    public void TreeWithoutSkinImagesLevelIndexesAndResize()
    {
        // Four levels deep: root, child, grandchild, leaf.
        var t = new Tree { Size = new Size(200, 100) };
        t.Nodes.Add("root").Nodes.Add("child").Nodes.Add("grandchild").Nodes.Add("leaf");
        t.ExpandAll();
        int resized = 0;
        t.Resize += (s, e) => resized++;
        // Creating the control's handle lets the width change below raise Resize.
        t.CreateControl();
        try
        {
            // Resize handlers are told of a new size.
            t.Width = 250;
            Assert.True(resized > 0);
            // SetNodeImageIndex(2) reaches the nodes of level 2 and deeper through level 1.
            t.SetNodeImageIndex(2, 3);
            TreeNode child = t.Nodes[0].Nodes[0];
            Assert.Equal(3, child.Nodes[0].ImageIndex);
            // Both ImageIndex and SelectedImageIndex are set; they are checked at levels 2 and 3.
            Assert.Equal(3, child.Nodes[0].Nodes[0].SelectedImageIndex);
            Assert.NotEqual(3, child.ImageIndex);
            // Rows draw with no skin images set: only their text.
            using (var b = new Bitmap(300, 100))
            using (var g = Graphics.FromImage(b))
            {
                // This passes if drawing with no skin images set throws nothing.
                t.Draw(g, child);
                t.Draw(g, t.Nodes[0]);
            }
        }
        finally { t.Dispose(); }
    }
}
