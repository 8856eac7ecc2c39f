internal class frmMessageActivation : System.Windows.Forms.Form {
  private System.Windows.Forms.Button cmdMessagesDisplayAll;
  private System.Windows.Forms.CheckedListBox MessageList;
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.Label label3;
  private System.Windows.Forms.TextBox txtToDoPrefix;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.TextBox txtWarningPrefix;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.TextBox txtNotePrefix;
  private System.Windows.Forms.Button cmdMessagesDisplayNone;
  private System.Windows.Forms.Button cmdOK;
  private System.Windows.Forms.Button cmdCancel;

  public frmMessageActivation() : base() {

    //This call is required by the designer.
    InitializeComponent();

    //Apply the saved position and size for this form.         
    FormLayoutSettings.ApplySavedWindowPositionAndSize(this);

    txtNotePrefix.Text = ConversionSettings.NoteMessagePrefix;
    txtWarningPrefix.Text = ConversionSettings.WarningMessagePrefix;
    txtToDoPrefix.Text = ConversionSettings.ToDoMessagePrefix;

    //Add all the available message options to the list.
    var options = ConversionMessageOptions.Dictionary;
    foreach (var option in options.Keys) {
      MessageList.Items.Add(new MessageListItem(options[option], option), ConversionMessageOptions.GetOptionValue(option));
    }

    MessageList.Sorted = true;
  }
  private void cmdMessagesDisplayAll_Click(object sender, System.EventArgs e) {
    MessageList.Items.Clear();
    var options = ConversionMessageOptions.Dictionary;
    foreach (var option in options.Keys) {
      MessageList.Items.Add(new MessageListItem(options[option], option), true);
    }
    MessageList.Sorted = true;
  }
  private void cmdMessagesDisplayNone_Click(object sender, System.EventArgs e) {
    MessageList.Items.Clear();
    var options = ConversionMessageOptions.Dictionary;
    foreach (var option in options.Keys) {
      MessageList.Items.Add(new MessageListItem(options[option], option), false);
    }
    MessageList.Sorted = true;
  }
  private void cmdOK_Click(object sender, System.EventArgs e) {
    ConversionSettings.NoteMessagePrefix = txtNotePrefix.Text;
    ConversionSettings.WarningMessagePrefix = txtWarningPrefix.Text;
    ConversionSettings.ToDoMessagePrefix = txtToDoPrefix.Text;
    foreach (object itemObject in MessageList.Items) {
      var item = (MessageListItem)itemObject;
      bool Value = MessageList.CheckedItems.Contains(itemObject);
      if (Value) {
        TorbeLio.RemoveOptionValue(ConversionMessageOption.GetSettingName(item.MessageId));
      }
      else {
        TorbeLio.SetOptionValue(ConversionMessageOption.GetSettingName(item.MessageId), false.ToString().ToLower());
      }
    }

    this.DialogResult = System.Windows.Forms.DialogResult.OK;
    Close();
  }
  private void cmdCancel_Click(object sender, System.EventArgs e) {
    Close();
  }
  private void frmMessageActivation_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e) {
    Links.OpenWebsiteInBrowser(Links.HtmlOptionsPage + "#conversion-message-options");
    e.Cancel = true;
  }
  private void frmMessageActivation_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
    FormLayoutSettings.SaveWindowPositionAndSize(this);
  }
  protected override void Dispose(bool disposing) {
    if (disposing) {
      if (components != null) {
        components.Dispose();
      }
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    this.cmdMessagesDisplayAll = new System.Windows.Forms.Button();
    this.MessageList = new System.Windows.Forms.CheckedListBox();
    this.label3 = new System.Windows.Forms.Label();
    this.txtToDoPrefix = new System.Windows.Forms.TextBox();
    this.label2 = new System.Windows.Forms.Label();
    this.txtWarningPrefix = new System.Windows.Forms.TextBox();
    this.label1 = new System.Windows.Forms.Label();
    this.txtNotePrefix = new System.Windows.Forms.TextBox();
    this.cmdMessagesDisplayNone = new System.Windows.Forms.Button();
    this.cmdOK = new System.Windows.Forms.Button();
    this.cmdCancel = new System.Windows.Forms.Button();
    this.SuspendLayout();
    // 
    // label3
    // 
    this.label3.Location = new System.Drawing.Point(12, 68);
    this.label3.Name = "label3";
    this.label3.Size = new System.Drawing.Size(137, 17);
    this.label3.TabIndex = 5;
    this.label3.Text = "ToDo prefix:";
    // 
    // txtToDoPrefix
    // 
    this.txtToDoPrefix.Location = new System.Drawing.Point(155, 66);
    this.txtToDoPrefix.Name = "txtToDoPrefix";
    this.txtToDoPrefix.Size = new System.Drawing.Size(281, 22);
    this.txtToDoPrefix.TabIndex = 6;
    // 
    // label2
    // 
    this.label2.Location = new System.Drawing.Point(12, 40);
    this.label2.Name = "label2";
    this.label2.Size = new System.Drawing.Size(137, 17);
    this.label2.TabIndex = 3;
    this.label2.Text = "Warning prefix:";
    // 
    // txtWarningPrefix
    // 
    this.txtWarningPrefix.Location = new System.Drawing.Point(155, 38);
    this.txtWarningPrefix.Name = "txtWarningPrefix";
    this.txtWarningPrefix.Size = new System.Drawing.Size(281, 22);
    this.txtWarningPrefix.TabIndex = 4;
    // 
    // label1
    // 
    this.label1.Location = new System.Drawing.Point(12, 12);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(137, 17);
    this.label1.TabIndex = 1;
    this.label1.Text = "Note prefix:";
    // 
    // txtNotePrefix
    // 
    this.txtNotePrefix.Location = new System.Drawing.Point(155, 10);
    this.txtNotePrefix.Name = "txtNotePrefix";
    this.txtNotePrefix.Size = new System.Drawing.Size(281, 22);
    this.txtNotePrefix.TabIndex = 2;
    // 
    // cmdMessagesDisplayNone
    // 
    this.cmdMessagesDisplayNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.cmdMessagesDisplayNone.Location = new System.Drawing.Point(106, 298);
    this.cmdMessagesDisplayNone.Name = "cmdMessagesDisplayNone";
    this.cmdMessagesDisplayNone.Size = new System.Drawing.Size(104, 26);
    this.cmdMessagesDisplayNone.TabIndex = 9;
    this.cmdMessagesDisplayNone.Text = "Display &None";
    this.cmdMessagesDisplayNone.UseVisualStyleBackColor = true;
    this.cmdMessagesDisplayNone.Click += new System.EventHandler(this.cmdMessagesDisplayNone_Click);
    // 
    // cmdMessagesDisplayAll
    // 
    this.cmdMessagesDisplayAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.cmdMessagesDisplayAll.Location = new System.Drawing.Point(12, 298);
    this.cmdMessagesDisplayAll.Name = "cmdMessagesDisplayAll";
    this.cmdMessagesDisplayAll.Size = new System.Drawing.Size(88, 26);
    this.cmdMessagesDisplayAll.TabIndex = 8;
    this.cmdMessagesDisplayAll.Text = "Display &All";
    this.cmdMessagesDisplayAll.UseVisualStyleBackColor = true;
    this.cmdMessagesDisplayAll.Click += new System.EventHandler(this.cmdMessagesDisplayAll_Click);
    // 
    // cmdOK
    // 
    this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.cmdOK.Location = new System.Drawing.Point(465, 337);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.Size = new System.Drawing.Size(75, 26);
    this.cmdOK.TabIndex = 11;
    this.cmdOK.Text = "OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
    // 
    // cmdCancel
    // 
    this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.cmdCancel.Location = new System.Drawing.Point(545, 337);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.Size = new System.Drawing.Size(75, 26);
    this.cmdCancel.TabIndex = 12;
    this.cmdCancel.Text = "Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
    // 
    // MessageList
    // 
    this.MessageList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
    this.MessageList.CheckOnClick = true;
    this.MessageList.FormattingEnabled = true;
    this.MessageList.Location = new System.Drawing.Point(12, 99);
    this.MessageList.Name = "MessageList";
    this.MessageList.Size = new System.Drawing.Size(608, 191);
    this.MessageList.TabIndex = 7;
    // 
    // frmMessageActivation
    // 
    this.AcceptButton = this.cmdOK;
    this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.BackColor = System.Drawing.SystemColors.Control;
    this.CancelButton = this.cmdCancel;
    this.ClientSize = new System.Drawing.Size(631, 373);
    this.Controls.Add(this.MessageList);
    this.Controls.Add(this.cmdCancel);
    this.Controls.Add(this.cmdOK);
    this.Controls.Add(this.label3);
    this.Controls.Add(this.txtToDoPrefix);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.txtWarningPrefix);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.txtNotePrefix);
    this.Controls.Add(this.cmdMessagesDisplayNone);
    this.Controls.Add(this.cmdMessagesDisplayAll);
    this.HelpButton = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.MinimumSize = new System.Drawing.Size(501, 346);
    this.Name = "frmMessageActivation";
    this.ShowIcon = false;
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "Conversion Message Options";
    this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmMessageActivation_HelpButtonClicked);
    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMessageActivation_FormClosing);
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  private class MessageListItem {
    public ConversionMessageOption MessageItem;
    public ConversionMessageId MessageId;
    public MessageListItem(ConversionMessageOption option, ConversionMessageId messageId) : base() {
      MessageItem = option;
      MessageId = messageId;
    }
    public override string ToString() {
      return MessageItem.DisplayText + " (" + MessageItem.MessageType.ToString() + ")";
    }
  }
}
