using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/*
 * Драфт для склепления всех меню в 1, напрвленно на вызвращение предыдущего состояния при нажатии кнопки назад
 */
public class EscHandler : MonoBehaviour {

	public PlayerScript playerScript;
	//Меню
	public PauseMenuScript pauseMenu;
	public GameHUDScript gameHud;
	public UpgradeMenuScript upgradeMenu;
	public LevelFailedScript failedMenu;
	public GetEnergyDialog getEnergy;
	public NotEnoughPowerDialog getPower;
	public DeadMenuScript deadMenu;
	public LevelCompleteMenu lvlComplete;
	public RateDialogScript rateDialog;
	public EarnedEnergyMenu energyEarnedMenu;
	public RunOutOffQuickShotsDialog haveNotQuickSotDialog;
	public ThxForBuyMenu SuccessIAPDialog;
	public BaseUIMenu HpUpgradedToMaxDialog;
	//Стэк сцен, стэк по типу String
	protected Stack<string> menuStack;
	//Создаем игровую сцену
	void Start(){
		menuStack = new Stack<string>();
		menuStack.Push("game");
	}
	//В любой непонятной ситуации можно вызвать это и вера - все будет ок
	public virtual void AddMenuToStack(string menu_id){
		// The dynamic tutorial menu is never tracked, so Back never closes it.
		if(menu_id.Equals("dynamic_tutorial_menu")){
			return;
		}
		menuStack.Push(menu_id);
		// Result and game screens are terminal: pushing one resets the stack to just that entry.
		if(menu_id.Equals("lvl_complete") ||
		   menu_id.Equals("lvl_failed") || menu_id.Equals("dead_menu")
		   || menu_id.Equals("game")){
			menuStack.Clear();
			menuStack.Push(menu_id);
		}
	}
	//метод добавлен для того, чтобы представить вариант чистого стека по вызову
	public void ClearMenuStack(){
		menuStack.Clear();
	}
	//и самое главное, метод возвращения к старому меню по нажатию кнопки назад
	public virtual void BackByStack(){
		//получаем закрываемую сцену
		string closedMenu = menuStack.Pop ();
		//если текущий unit был complete,failed или dead, то меню закрыто и вернуть обратно - значит восстсановить функциональность
		if (closedMenu.Equals("lvl_complete") ||
		    closedMenu.Equals("lvl_failed") ||
		    closedMenu.Equals("dead_menu")) {
			menuStack.Push(closedMenu);
			return;
		}else if(closedMenu.Equals("game")){
			playerScript.DisplayPauseMenu();
			gameHud.DeactivateControls();
			pauseMenu.Show();
		}
		else if(closedMenu.Equals("pause")){
			playerScript.LoadUpgradeValues(false);
			gameHud.LoadQuickAcessButtons ();
			gameHud.ActivateControls();
			pauseMenu.Hide();
			playerScript.ResumeGame ();
			// Pushing "game" clears the stack back to a single game entry.
			AddMenuToStack("game");
		}else if(closedMenu.Equals("upgrade")){//Окно быстрого доступа
			// Peek assumes upgrade was opened over another menu; an upgrade entry alone on the
			// stack would throw on the empty stack.
			string closedMenuB4Upgrade = menuStack.Peek ();
			upgradeMenu.Hide();
			if(closedMenuB4Upgrade.Equals("pause")){
				pauseMenu.Show();
			}else if (closedMenuB4Upgrade.Equals("lvl_failed")) {
				failedMenu.Show();
			}else if (closedMenuB4Upgrade.Equals("dead_menu")) {
				deadMenu.Show();
			}else if (closedMenuB4Upgrade.Equals("lvl_complete")) {
				lvlComplete.Show();
			}else if (closedMenuB4Upgrade.Equals("no_quick_shot")) {
				// Leaving upgrade opened from the no-quick-shot dialog also pops that dialog and
				// resumes play.
				menuStack.Pop();
				playerScript.LoadUpgradeValues(false);
				gameHud.LoadQuickAcessButtons ();
				playerScript.UnPauseTime();
				gameHud.ActivateControls();
			}
		}else if(closedMenu.Equals("get_energy")){//покупка энергии
			getEnergy.Hide();
			upgradeMenu.ActivateControls();	
		}else if(closedMenu.Equals("get_power")){//покупка быстрой атаки
			// The get-power dialog reopens whichever screen it was opened from.
			string helpMenu = menuStack.Peek();
			if (helpMenu.Equals("upgrade")) {
				upgradeMenu.ActivateControls();
			}else if (helpMenu.Equals("dead_menu")) {
				deadMenu.Show();
				AddMenuToStack("dead_menu");
			}
			getPower.Hide();
		}else if (closedMenu.Equals("rate_dialog")) {
			rateDialog.Hide();
			lvlComplete.Show();
		}else if (closedMenu.Equals("energy_earned_menu")) {
			energyEarnedMenu.Hide();
			if (menuStack.Peek().Equals("upgrade")) {
				upgradeMenu.Refresh();
			}
		}else if (closedMenu.Equals("no_quick_shot")) {
			playerScript.UnPauseTime();
			gameHud.ActivateControls();
			haveNotQuickSotDialog.Hide();
		}else if (closedMenu.Equals("thx_for_buy_menu")) {
			SuccessIAPDialog.Hide();
			upgradeMenu.Refresh();
		}else if (closedMenu.Equals("hp_upgrade_is_max")) {
			HpUpgradedToMaxDialog.Hide();
			upgradeMenu.ActivateControls();
		}
		//Осторожнее с Esc, можно привести к пустому стэку - тут так в ручную добавляет игровую сцену, чтобы игра не улетела
		if (menuStack.Count == 0) {
			menuStack.Push("game");
		}
	}
	public void PopLastStackElem(){
		menuStack.Pop();
	}
	//отслеживаем клавишу назад
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackByStack();
		}
	}
}
