/*
 * Dialog that passes a new layer name to the layer manager given to its constructor. The
 * constructor clears the status label and replaces the designer's captions with German ones. Add
 * trims the input and shows a confirmation only after adding. Any edit to the text box clears that
 * confirmation.
 */
using System.Windows.Forms;
namespace _123ASCII;

public partial class LayerName : Form
{
	ILayerManager layerManager;

	public LayerName(ILayerManager manager)
	{
		layerManager = manager;
		InitializeComponent();
		labelSuccess.Text = "";
		setGerman();
	}

	private void setGerman()
	{
		Text = "Layerdefinition"; 
		labelLayerName.Text = "Neuer Layername:";
		buttonAdd.Text = "Hinzufügen";
		buttonClose.Text = "Schliessen";
	}

	private void buttonClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void buttonAdd_Click(object sender, EventArgs e)
	{
		var text = textBoxLayerName.Text.Trim();
		// An empty name and an already existing name are both rejected, with the same message.
		if(text == "" || layerManager.LayerExists(text))
		{
			MessageBox.Show("Name existiert bereits. Bitte Neuen Namen.","",MessageBoxButtons.OK);
		}
		else
		{
			layerManager.AddNew(text);
			labelSuccess.Text = "Neuer Layer hinzugefügt";
		}
	}

	private void textBoxLayerName_TextChanged(object sender, EventArgs e)
	{

		labelSuccess.Text = "";

	}
}
