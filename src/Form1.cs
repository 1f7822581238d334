/*
 * Windows Forms screen that opens a local UltraLite database, lists customer names in a combo box,
 * and synchronizes the database over TCP/IP on demand. The constructor builds the controls, then
 * calls Connect and RefreshList in that order, so the list query runs on the connection Connect
 * opened. The sync button handler uses the same connection, and Dispose closes it. Each step
 * reports its errors in a message box instead of throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using iAnywhere.Data.UltraLite;
using System.IO;


namespace SimpleUL
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
 		#region Connection management
            	/// <summary>
            	/// Single connection shared by Connect, RefreshList and btnSync_Click for the life
            	/// of the form.
            	/// </summary>
            	private ULConnection ConnUL = new ULConnection();
		#endregion

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ComboBox comboCustomers;
		private System.Windows.Forms.Button btnSync;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Connect();
			RefreshList();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				ConnUL.Close();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.comboCustomers = new System.Windows.Forms.ComboBox();
			this.btnSync = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboCustomers
			// 
			this.comboCustomers.Location = new System.Drawing.Point(24, 27);
			this.comboCustomers.Name = "comboCustomers";
			this.comboCustomers.Size = new System.Drawing.Size(180, 22);
			this.comboCustomers.TabIndex = 0;
			// 
			// btnSync
			// 
			this.btnSync.Location = new System.Drawing.Point(24, 103);
			this.btnSync.Name = "btnSync";
			this.btnSync.Size = new System.Drawing.Size(180, 20);
			this.btnSync.TabIndex = 1;
			this.btnSync.Text = "Synchronize";
			this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnSync);
			this.Controls.Add(this.comboCustomers);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Form1";
			this.ResumeLayout(false);

		}



		void Connect()
		{
			// Connect to the database if it exists
			try{
                // alter to make your own path
                String dbname = "\\Program Files\\SimpleUL\\simpleul.udb";
                // A missing file ends the process with exit code 1, so the later list query never
                // runs against an unopened connection.
                if (File.Exists(dbname)) {
                    ConnUL.ConnectionString = "dbf=" + dbname + ";cache_size=1M";
                    if (ConnUL.State != System.Data.ConnectionState.Open)
                        ConnUL.Open();
                    ConnUL.DatabaseID = 1000;
                } else {
                    MessageBox.Show("Database is not available", "Error");
                    // Application.Exit would do nothing here, before the message loop starts.
                    Environment.Exit(1);
                }
			}
			catch(Exception tExc)
			{
				MessageBox.Show(tExc.Message, "Connection failed");
			}
		}

		void RefreshList()
		{
			try{
				using (ULCommand tComm = ConnUL.CreateCommand())
				{
	                // retrieve customer names in one text column by concatenating last and first names
	                tComm.CommandText = "select last_name + ', '+ first_name from customers order by last_name";
					// Items is cleared only after ExecuteReader returns, so a failing query leaves
					// the previous list in place.
					using (ULDataReader tRead = tComm.ExecuteReader())
					{
						comboCustomers.Items.Clear();
						while (tRead.Read())
						{
							comboCustomers.Items.Add(tRead.GetString(0));
						}
					}
				}
			}
			catch(Exception tExc){
				MessageBox.Show("Exception in Pages List: "+tExc.Message);
			}
		}

		private void btnSync_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Sync settings are set again on each click before Synchronize. The combo box is
                // not refreshed afterwards, so it keeps its old contents after a sync.
                ConnUL.SyncParms.UserName = "user1"; // make up your own user name
                ConnUL.SyncParms.Stream = ULStreamType.TCPIP;
                ConnUL.SyncParms.StreamParms = ""; // port number of your own SyncServer
                ConnUL.SyncParms.Version = "customer";
                ConnUL.Synchronize();
            }
            catch (Exception tExc)
            {
                MessageBox.Show("Syncrhonization Error: " + tExc.Message);
            }
		}
    }


}
