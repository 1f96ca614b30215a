/*
 * Each frame copies OxygenHUD's colour, description and percentage onto 3D text meshes and drives
 * the bar's material from the oxygen level. The bar's material is a private copy made in Start.
 */
using UnityEngine;

public class FPSOxygenHUD : MonoBehaviour {
	
	public Material oxygenMaterial = null;
	private Oxygen oxygen;
	private OxygenHUD oxygenHUD;
	public TextMesh percentageText;
	public TextMesh descriptionText;
	public string normalOxygenKey;
	public string lowOxygenKey;
	public Renderer oxygenBarRenderer;
	
	private void Start() {
		oxygenMaterial = new Material(oxygenMaterial);
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		oxygenHUD = Hierarchy.GetComponentWithTag<OxygenHUD>("OxygenHUD");
		
		oxygenBarRenderer.material = oxygenMaterial;
	}
	
	private void Update() {
		descriptionText.renderer.material.color = oxygenHUD.oxygenTextColor;
		percentageText.renderer.material.color = oxygenHUD.oxygenTextColor;
		descriptionText.text = string.Empty;
		// During an alert the description shows only when Time.time % 0.4 exceeds 0.2. At 2.1
		// seconds the remainder is 0.1 and the text is hidden; at 2.3 it is 0.3 and the text is
		// shown.
		if((oxygenHUD.oxygenAlert && Time.time % 0.4f > 0.2f) || !oxygenHUD.oxygenAlert)
			descriptionText.text = oxygenHUD.oxygenText;
		percentageText.text = oxygenHUD.oxygenPercentage;
		
		// The shader's _AlphaCut follows the remaining oxygen every frame.
		oxygenMaterial.SetFloat("_AlphaCut", oxygen.remaining);
		
		// Once oxygen is at or below zero, _BlendSize is zeroed; nothing here sets it back.
		if(oxygen.remaining <= 0)
			oxygenMaterial.SetFloat("_BlendSize", 0f);
	}
}
