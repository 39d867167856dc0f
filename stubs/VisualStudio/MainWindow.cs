// Stand-in for the Visual Studio shell: the main window. Document windows (a designer's diagram view) in the middle,
// the toolbox on the left, tool windows (the model explorer) on the right above the Properties window (the selection
// of the window whose selection changed last), the error list at the bottom, and a menu of the packages' commands.
// Mouse actions on a diagram go to the diagram control itself; the Delete key in a document window runs the Delete
// command.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudio.StandIn
{
	internal sealed class MainWindow : Form
	{
		private readonly VisualStudioShell shell;
		private readonly TabControl documents = new TabControl();
		private readonly TabControl toolWindows = new TabControl();
		private readonly ListBox toolbox = new ListBox();
		private readonly ListView errorList = new ListView();
		private readonly PropertyGrid properties = new PropertyGrid();
		private readonly ToolStripMenuItem commandsMenu = new ToolStripMenuItem("&Commands");
		private readonly StatusStrip statusStrip = new StatusStrip();
		private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
		private bool updating;

		public MainWindow(VisualStudioShell shell)
		{
			this.shell = shell;
			Text = VisualStudioShell.AppName;
			Size = new Size(1280, 860);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
			fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Save", null, (s, e) => RunCommand(VisualStudioShell.SaveCommandName), Keys.Control | Keys.S));
			fileMenu.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()));
			menu.Items.Add(fileMenu);
			commandsMenu.DropDownOpening += OnCommandsMenuOpening;
			menu.Items.Add(commandsMenu);
			MainMenuStrip = menu;

			toolbox.Dock = DockStyle.Fill;
			toolbox.IntegralHeight = false;
			toolbox.SelectedIndexChanged += OnToolboxSelectionChanged;
			GroupBox toolboxBox = new GroupBox { Text = "Toolbox", Dock = DockStyle.Fill };
			toolboxBox.Controls.Add(toolbox);

			documents.Dock = DockStyle.Fill;
			documents.SelectedIndexChanged += (s, e) => ActivateSelectedTab(documents);
			toolWindows.Dock = DockStyle.Fill;
			toolWindows.SelectedIndexChanged += (s, e) => ActivateSelectedTab(toolWindows);

			errorList.Dock = DockStyle.Fill;
			errorList.View = View.Details;
			errorList.FullRowSelect = true;
			errorList.Columns.Add("", 70);
			errorList.Columns.Add("Description", 700);
			errorList.Columns.Add("File", 300);
			errorList.Columns.Add("Line", 50);
			GroupBox errorBox = new GroupBox { Text = "Error List", Dock = DockStyle.Fill };
			errorBox.Controls.Add(errorList);

			properties.Dock = DockStyle.Fill;
			GroupBox propertiesBox = new GroupBox { Text = "Properties", Dock = DockStyle.Fill };
			propertiesBox.Controls.Add(properties);
			SplitContainer toolSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			toolSplit.Panel1.Controls.Add(toolWindows);
			toolSplit.Panel2.Controls.Add(propertiesBox);

			SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical, SplitterDistance = 850 };
			right.Panel1.Controls.Add(documents);
			right.Panel2.Controls.Add(toolSplit);
			SplitContainer left = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical, SplitterDistance = 170 };
			left.Panel1.Controls.Add(toolboxBox);
			left.Panel2.Controls.Add(right);
			SplitContainer main = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 600 };
			main.Panel1.Controls.Add(left);
			main.Panel2.Controls.Add(errorBox);

			statusStrip.Items.Add(status);
			Controls.Add(main);
			Controls.Add(statusStrip);
			Controls.Add(menu);

			shell.FramesChanged += (s, e) => UpdateFrames();
			shell.Toolbox.Changed += (s, e) => UpdateToolbox();
			shell.ErrorList.Changed += (s, e) => UpdateErrorList();
			right.FixedPanel = FixedPanel.Panel2;
			right.Panel2MinSize = 260;
			left.FixedPanel = FixedPanel.Panel1;
			main.FixedPanel = FixedPanel.Panel2;
			Shown += (s, e) =>
			{
				right.SplitterDistance = Math.Max(100, right.Width - 280);
				left.SplitterDistance = 170;
				main.SplitterDistance = Math.Max(100, main.Height - 170);
				toolSplit.SplitterDistance = toolSplit.Height / 2;
			};
			UpdateFrames();
			UpdateToolbox();
			UpdateErrorList();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Delete && documents.ContainsFocus)
			{
				RunCommand("Delete");
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void RunCommand(string name)
		{
			try
			{
				status.Text = shell.ExecuteCommand(name) ? name + " done." : name + " is not available.";
			}
			catch (Exception x)
			{
				status.Text = name + " failed.";
				MessageBox.Show(this, x.Message, VisualStudioShell.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void OnCommandsMenuOpening(object sender, EventArgs e)
		{
			commandsMenu.DropDownItems.Clear();
			foreach (KeyValuePair<string, CommandID> command in shell.Commands)
			{
				string name = command.Key;
				bool enabled;
				try
				{
					enabled = shell.QueryStatus(name);
				}
				catch (Exception)
				{
					enabled = false;
				}
				ToolStripMenuItem item = new ToolStripMenuItem(name, null, (s, a) => RunCommand(name));
				// A command whose status handler marks it invisible still appears in this menu,
				// only disabled, because QueryStatus folds Visible into the enabled result; Visual
				// Studio instead hides invisible commands from its menus.
				item.Enabled = enabled;
				commandsMenu.DropDownItems.Add(item);
			}
		}

		private void ActivateSelectedTab(TabControl tabs)
		{
			if (updating || tabs.SelectedTab == null)
			{
				return;
			}
			WindowFrame frame = (WindowFrame)tabs.SelectedTab.Tag;
			frame.Show();
			ShowSelection(frame.Pane);
		}

		/// <summary>Shows the selection of the pane in the Properties window.</summary>
		private void ShowSelection(ModelingWindowPane pane)
		{
			properties.SelectedObjects = pane.GetSelectedComponents().Cast<object>().ToArray();
		}

		private void UpdateFrames()
		{
			if (updating)
			{
				return;
			}
			updating = true;
			try
			{
				foreach (WindowFrame frame in shell.Frames)
				{
					TabControl tabs = frame.IsDocument ? documents : toolWindows;
					TabPage page = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == frame);
					if (page == null && frame.IsShown)
					{
						page = new TabPage(frame.Caption) { Tag = frame };
						frame.Pane.SelectionChanged += (s, e) => ShowSelection((ModelingWindowPane)s);
						Control control = (Control)frame.Pane.Window;
						control.Dock = DockStyle.Fill;
						page.Controls.Add(control);
						tabs.TabPages.Add(page);
					}
					else if (page != null && !frame.IsShown)
					{
						tabs.TabPages.Remove(page);
					}
				}
				foreach (TabControl tabs in new[] { documents, toolWindows })
				{
					foreach (TabPage page in tabs.TabPages.Cast<TabPage>().ToArray())
					{
						if (!shell.Frames.Contains((WindowFrame)page.Tag))
						{
							tabs.TabPages.Remove(page);
						}
					}
				}
				object active;
				if (shell.MonitorSelection.GetCurrentElementValue((uint)Microsoft.VisualStudio.VSConstants.VSSELELEMID.SEID_WindowFrame, out active) == 0)
				{
					foreach (TabControl tabs in new[] { documents, toolWindows })
					{
						TabPage page = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == active);
						if (page != null)
						{
							tabs.SelectedTab = page;
							ShowSelection(((WindowFrame)active).Pane);
						}
					}
				}
				Text = shell.ActiveDocumentFileName != null ? System.IO.Path.GetFileName(shell.ActiveDocumentFileName) + " - " + VisualStudioShell.AppName : VisualStudioShell.AppName;
			}
			finally
			{
				updating = false;
			}
		}

		private sealed class ToolboxEntry
		{
			public ToolboxItem Item;
			public string Text;

			public override string ToString()
			{
				return Text;
			}
		}

		private void UpdateToolbox()
		{
			if (updating)
			{
				return;
			}
			updating = true;
			try
			{
				toolbox.BeginUpdate();
				toolbox.Items.Clear();
				toolbox.Items.Add(new ToolboxEntry { Text = "Pointer" });
				string category = shell.Toolbox.SelectedCategory;
				foreach (string name in shell.Toolbox.CategoryNames)
				{
					if (category != null && name != category)
					{
						continue;
					}
					foreach (ToolboxItem item in shell.Toolbox.GetToolboxItems(name))
					{
						toolbox.Items.Add(new ToolboxEntry { Item = item, Text = "  " + item.DisplayName });
					}
				}
				ToolboxItem selected = shell.Toolbox.GetSelectedToolboxItem();
				toolbox.SelectedIndex = Math.Max(0, toolbox.Items.Cast<ToolboxEntry>().ToList().FindIndex(e => e.Item == selected && selected != null));
				toolbox.EndUpdate();
			}
			finally
			{
				updating = false;
			}
		}

		private void OnToolboxSelectionChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}
			ToolboxEntry entry = toolbox.SelectedItem as ToolboxEntry;
			updating = true;
			try
			{
				shell.Toolbox.SetSelectedToolboxItem(entry != null ? entry.Item : null);
			}
			finally
			{
				updating = false;
			}
		}

		private void UpdateErrorList()
		{
			errorList.BeginUpdate();
			errorList.Items.Clear();
			foreach (ErrorListEntry entry in shell.ErrorList.Entries)
			{
				string kind = entry.Category == __VSERRORCATEGORY.EC_ERROR ? "Error" : entry.Category == __VSERRORCATEGORY.EC_WARNING ? "Warning" : "Message";
				ListViewItem item = new ListViewItem(new[] { kind, entry.Text, entry.Document ?? string.Empty, string.IsNullOrEmpty(entry.Document) ? string.Empty : (entry.Line + 1).ToString() });
				errorList.Items.Add(item);
			}
			errorList.EndUpdate();
		}
	}
}
