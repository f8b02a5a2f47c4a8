using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using cslib;

public class UIHeroStarListWindow : UIWindow {
	public UIHeroBook winBook;
	public UIHeroCombineStarWindow winCombineWindow;
	public UIGrid grid;
	public GameObject prefabItem;
	public UIDraggablePanel draggablePanel;

	private GridItemBuffer<UIHeroStarElement1> itemBuffer = new GridItemBuffer<UIHeroStarElement1>();
	private ClientAccount account = AccountSet.Instance.current;


		/// <summary>
		/// Lists held star materials that match the current hero's quality. The hero's own card and
		/// cards already chosen in the book are left out.
		/// </summary>
		public override void RefreshInfo ()
		{
				account = AccountSet.Instance.current;
				itemBuffer.BeginFill (grid, prefabItem);
				foreach (elnovik.Material material in account.materialsClone.Values) {
						if (material.template != null && material.template.tag == MaterialTag.Star && material.num > 0) {
								elnovik.excel.Hero template_hero = _ExcelSet.Instance.hero.Items [material.id];
								if (template_hero.quality == winBook.CurrentHero.quality && template_hero.id != winBook.CurrentHero.id) {
										// Skip materials already picked so the same card isn't
										// offered twice.
										if(!winBook.materials.ContainsValue(material.id)){
											UIHeroStarElement1 item = itemBuffer.Pick ();
											item.material = material;
											item.parent = this;
											item.Refresh ();
											// Pooled items may keep an old tick from an earlier
											// fill.
											item.GetComponent<UICheckbox>().isChecked = false;
										}
								}
						}
				}
				itemBuffer.EndFill ();
				// Return the scroll view to its start after the content changed.
				draggablePanel.ResetPosition();
		}


		public void Check (string mid)
		{
				winBook.OnElementCheck(mid);			
		}
}
