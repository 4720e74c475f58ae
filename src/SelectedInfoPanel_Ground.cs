/*
 * Fills a panel titled Ground with four labelled lines about a ground cell: its type name, and
 * whether it is dug, empty and passable, each shown as Yes or No.
 */
using System;
using UnityEngine;
using TMPro;

public class SelectedInfoPanel_Ground : SelectedInfoPanel
{
	[Header("UI Data")]
	public TextMeshProUGUI groundType;
	public TextMeshProUGUI isDiggable;
	public TextMeshProUGUI isEmpty;
	public TextMeshProUGUI isWalkable;
	
	GroundCellHolder data;


	public virtual void setCellData(GroundCellHolder newData){

		data = newData;

	}
	
	/// <summary>
	/// setCellData must run first, because data stays null until it is assigned.
	/// </summary>
	public override void setPanelData()
	{
		base.setPanelData();
		setWindowTitle("Ground");
		
		groundType.text = "Ground Type: " + data.groundType.getName();
		isDiggable.text = "Is Digged: " + (data.digged?"Yes":"No");
		isEmpty.text = "Is Empty: " + (data.isEmpty()?"Yes":"No");
		isWalkable.text = "Is Walkable: " + (data.isPassable()?"Yes":"No");
	}

}
