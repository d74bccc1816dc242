/*
 * Adapts the back-button menu stack to the main menu. Pushing a menu through the base class also
 * disables the social-button colliders, and the settings-dialog colliders too for popups over
 * settings, so clicks cannot reach controls underneath. Escape pops the top id, hides that menu
 * and re-enables those colliders where needed. Popping the root "game" entry shows the exit
 * confirmation. An empty stack gets "game" pushed back with the social buttons enabled.
 */
using UnityEngine;

public class EscHandlerMainMenu : EscHandler {

	//меню главное
	public BaseUIMenu StatisticMenu;
	public BaseUIMenu StoryMenu;
	public BaseUIMenu DelConfirmMenu;
	public BaseUIMenu CreditsMenu;
	public BaseUIMenu ExitConfirmMenu;
	public UIManagerScript MngrScript;
	//кнопки
	public GameObject SocialButtons;
	public GameObject SettingsDialog;

	/// <summary>
	/// Enable UI local method
	/// </summary>
	private void EnableButons(GameObject root){
		// GetComponentsInChildren without includeInactive skips inactive objects, so colliders
		// under hidden children keep their state.
		foreach (var c in root.GetComponentsInChildren<Collider>() ) {
			c.enabled=true;		
		}
	}
	/// <summary>
	/// Disable UI local method
	/// </summary>
	private void DisableButons(GameObject root){
		foreach (var c in root.GetComponentsInChildren<Collider>() ) {
			c.enabled=false;		
		}
	}

	/// <summary>
	/// The base call runs first, so "dynamic_tutorial_menu" is never pushed but still disables the
	/// social buttons here.
	/// </summary>
	public override void AddMenuToStack(string menu_id){
		base.AddMenuToStack(menu_id);
		//подстройки под меню
		if (!menu_id.Equals("settings_dialog") && !menu_id.Equals("StatsDialog")) {//не убираем иконки в маленьком меню
			DisableButons(SocialButtons);
		}

		// Credits and delete confirmation open over the settings dialog, so its buttons are
		// blocked until BackByStack closes them.
		if (menu_id.Equals("credits_dialog") || menu_id.Equals("delete_confirm") ) {
			DisableButons(SettingsDialog);
		}
	}

	public override void BackByStack(){
		//получаем закрываемую сцену
		string closedMenu = menuStack.Pop ();

		// Popping "game" leaves the stack empty, so the check at the end pushes "game" back and
		// re-enables the social buttons.
		if(closedMenu.Equals("game")){
			ExitConfirmMenu.Show();
		}else if (closedMenu.Equals("exit_confirm_dialog")) {
			ExitConfirmMenu.Hide();
		}else if (closedMenu.Equals("credits_dialog")) {
			CreditsMenu.Hide();
			EnableButons(SocialButtons);
			EnableButons(SettingsDialog);
		}else if (closedMenu.Equals("delete_confirm")) {
			DelConfirmMenu.Hide();
			EnableButons(SocialButtons);
			EnableButons(SettingsDialog);
		}else if (closedMenu.Equals("StatsDialog")) {
			StatisticMenu.Hide();
			MngrScript.HideStatisticDialog();
		}else if (closedMenu.Equals("story_dialog")) {
			StoryMenu.Hide();
			MngrScript.ShowMenuButtonsAndTitle ();
		}else if (closedMenu.Equals("settings_dialog")) {
			MngrScript.CloseSettings();
		}else if (closedMenu.Equals("upgrade")) {
			upgradeMenu.Hide();
			MngrScript.ShowMenuButtonsAndTitle ();	
		}else if(closedMenu.Equals("get_energy")){//покупка энергии
			getEnergy.Hide();
			upgradeMenu.ActivateControls();	
		}else if (closedMenu.Equals("energy_earned_menu")) {
			energyEarnedMenu.Hide();
			upgradeMenu.Refresh();
		}else if (closedMenu.Equals("thx_for_buy_menu")) {
			SuccessIAPDialog.Hide();
			upgradeMenu.Refresh();
		}else if (closedMenu.Equals("hp_upgrade_is_max")) {
			HpUpgradedToMaxDialog.Hide();
			upgradeMenu.ActivateControls();
		}else if(closedMenu.Equals("get_power")){//покупка быстрой атаки
			getPower.Hide();
			upgradeMenu.ActivateControls();	
		}
		//Осторожнее с Esc, можно привести к пустому стэку - тут так в ручную добавляет игровую сцену, чтобы игра не улетела
		if (menuStack.Count == 0) {
			menuStack.Push("game");
			EnableButons (SocialButtons);
		}
	}
}
