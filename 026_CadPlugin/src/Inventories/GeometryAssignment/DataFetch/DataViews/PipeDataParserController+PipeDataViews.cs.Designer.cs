using System.Windows.Forms;
using System.ComponentModel;
using Isybau2015.ReferenceTables;

namespace CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;

partial class PipeDataParserView
{

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PipeDataParserView));
        textBoxDiameter = new TextBox();
        textBoxMaterial = new TextBox();
        textBoxSlope = new TextBox();
        label1 = new Label();
        label2 = new Label();
        label3 = new Label();
        buttonDiameter = new Button();
        buttonSlope = new Button();
        buttonMaterial = new Button();
        buttonSelectAllText = new Button();
        label4 = new Label();
        label5 = new Label();
        buttonApply = new Button();
        buttonCancel = new Button();
        SuspendLayout();
        // 
        // textBoxDiameter
        // 
        resources.ApplyResources(textBoxDiameter, "textBoxDiameter");
        textBoxDiameter.Name = "textBoxDiameter";
        // 
        // textBoxMaterial
        // 
        resources.ApplyResources(textBoxMaterial, "textBoxMaterial");
        textBoxMaterial.Name = "textBoxMaterial";
        // 
        // textBoxSlope
        // 
        resources.ApplyResources(textBoxSlope, "textBoxSlope");
        textBoxSlope.Name = "textBoxSlope";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // buttonDiameter
        // 
        resources.ApplyResources(buttonDiameter, "buttonDiameter");
        buttonDiameter.Name = "buttonDiameter";
        buttonDiameter.TabStop = false;
        buttonDiameter.UseVisualStyleBackColor = true;
        // 
        // buttonSlope
        // 
        resources.ApplyResources(buttonSlope, "buttonSlope");
        buttonSlope.Name = "buttonSlope";
        buttonSlope.TabStop = false;
        buttonSlope.UseVisualStyleBackColor = true;
        // 
        // buttonMaterial
        // 
        resources.ApplyResources(buttonMaterial, "buttonMaterial");
        buttonMaterial.Name = "buttonMaterial";
        buttonMaterial.TabStop = false;
        buttonMaterial.UseVisualStyleBackColor = true;
        // 
        // buttonSelectAllText
        // 
        resources.ApplyResources(buttonSelectAllText, "buttonSelectAllText");
        buttonSelectAllText.Name = "buttonSelectAllText";
        buttonSelectAllText.UseVisualStyleBackColor = true;
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // buttonApply
        // 
        resources.ApplyResources(buttonApply, "buttonApply");
        buttonApply.Name = "buttonApply";
        buttonApply.UseVisualStyleBackColor = true;
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.Name = "buttonCancel";
        buttonCancel.UseVisualStyleBackColor = true;
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(buttonCancel);
        Controls.Add(buttonApply);
        Controls.Add(label5);
        Controls.Add(label4);
        Controls.Add(buttonSelectAllText);
        Controls.Add(buttonMaterial);
        Controls.Add(buttonSlope);
        Controls.Add(buttonDiameter);
        Controls.Add(label3);
        Controls.Add(label2);
        Controls.Add(label1);
        Controls.Add(textBoxSlope);
        Controls.Add(textBoxMaterial);
        Controls.Add(textBoxDiameter);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "PipeDataParserView";
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private TextBox textBoxDiameter;
    private TextBox textBoxMaterial;
    private TextBox textBoxSlope;
    private Label label1;
    private Label label2;
    private Label label3;
    private Button buttonDiameter;
    private Button buttonSlope;
    private Button buttonMaterial;
    private Button buttonSelectAllText;
    private Label label4;
    private Label label5;
    private Button buttonApply;
    private Button buttonCancel;
}
