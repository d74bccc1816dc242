/*
 * Drives the upgrade and shop screen of a Unity game. The screen spends two persisted currencies:
 * a float energy balance and an integer premium balance stored under the donat_currency key. Show
 * and Refresh reset every stat to its start value, then overlay whatever SecurePlayerPrefs holds
 * and repaint the bars, colours and price labels. Upgrade and quick-buy handlers each check the
 * balance, apply a fixed step, clamp at a cap, write straight back to SecurePlayerPrefs and update
 * their widgets; when energy is short they open a dialog and disable the menu's colliders. A
 * first-run tutorial locks the controls, steers the player through a rocket purchase and a free
 * bundle, and unlocks everything when it finishes; the other bundles, rewarded ads and font swaps
 * for other languages run through callbacks.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using SecPlayerPrefs;

/// <summary>
/// A single menu component with one block of fields per upgradable stat. Each block holds the live
/// value, a progress bar, an overlay sprite tinted from upgradeColors, a price label, the bar fill
/// and a colour index. Its methods read and write the same SecurePlayerPrefs keys that LoadValues
/// reads.
/// </summary>
public class UpgradeMenuScript : BaseUIMenu {
	#region constants

	#endregion
	#region variables
	//general
	public UILabel EnergyLabel;
	/// <summary>
	/// Shows the premium balance held in power. That balance is loaded from and saved to
	/// donat_currency and spent only by the ultrasound quick-buy.
	/// </summary>
	public UILabel DollarsLabel;
	/// <summary>
	/// Energy balance every upgrade price is compared against. It is a float, so purchases of 100
	/// or 350 add exactly, but the labels show it truncated to an int.
	/// </summary>
	private float energy;
	//hp
	private float maxHp = 120;
	/// <summary>
	/// Each stat block below follows this pattern: the live stat, a bar whose value is the fill in
	/// 0..1, an overlay tinted upgradeColors[colour index], and a price label that shows either the
	/// price or MAX.
	/// </summary>
	public UIProgressBar hpProgress;
	/// <summary>
	/// Fill of the HP bar. Each purchase adds 0.2 to it, and once it passes 1 it drops by 1 and the
	/// colour index moves on, so the bar loops while its tint marks how many laps it has done.
	/// </summary>
	private float currentHPProgress;
	public UISprite hpProgressOverlay;
	public UILabel hpUpgradePriceLabel;
	/// <summary>
	/// Index into upgradeColors, kept in 0..9 by wrapping 9 back to 0. It is persisted, so a stored
	/// value outside that range would throw when LoadValues indexes the array.
	/// </summary>
	private int currentHpProgressColor;

	//shield power
	private float shieldPower = 1f;
	public UIProgressBar shieldPowerProgress;
	private float currentShieldPowerProgress;
	public UISprite shieldPowerProgressOverlay;
	public UILabel shieldPowerUpgradePriceLabel;
	private int currentShieldPowerProgressColor;

	//shield cooldown
	private float shieldCooldown = 10;
	public UIProgressBar shieldCooldownProgress;
	private float currentShieldCooldownProgress;
	public UISprite shieldCooldownProgressOverlay;
	public UILabel shieldCooldownUpgradePriceLabel;
	private int currentShieldCooldownProgressColor;

	//little laser
	private float littleLaserPower = 1f;
	public UIProgressBar littleLaserPowerProgress;
	private float currentLittleLaserPowerProgress;
	public UISprite littleLaserPowerProgressOverlay;
	public UILabel littleLaserPowerUpgradePriceLabel;
	private int currentLittleLaserPowerProgressColor;

	private float littleLaserCooldown = 5;
	public UIProgressBar littleLaserCooldownProgress;
	private float currentLittleLaserCooldownProgress;
	public UISprite littleLaserCooldownProgressOverlay;
	public UILabel littleLaserCooldownUpgradePriceLabel;
	private int currentLittleLaserCooldownProgressColor;

	//flame thrower
	private float fireThrowerPower = 1f;
	public UIProgressBar fireThrowerPowerProgress;
	private float currentFireThrowerPowerProgress;
	public UISprite fireThrowerPowerProgressOverlay;
	public UILabel fireThrowerPowerUpgradePriceLabel;
	private int currentFireThrowerPowerProgressColor;
	
	/// <summary>
	/// Cooldowns count down as they are upgraded. LoadValues raises any stored cooldown below 0.5
	/// back to 0.5.
	/// </summary>
	private float fireThrowerCooldown = 5;	    
	public UIProgressBar fireThrowerCooldownProgress;
	private float currentFireThrowerCooldownProgress;
	public UISprite fireThrowerCooldownProgressOverlay;
	public UILabel fireThrowerCooldownUpgradePriceLabel;
	private int currentFireThrowerCooldownProgressColor;

	//machine gun power
	private float machineGunPower = 1f;
	public UIProgressBar machineGunPowerProgress;
	private float currentMachineGunPowerProgress;
	public UISprite machineGunPowerProgressOverlay;
	public UILabel machineGunPowerUpgradePriceLabel;
	private int currentMachineGunPowerProgressColor;

	private float machineGunCooldown = 5;	    
	public UIProgressBar machineGunCooldownProgress;
	private float currentMachineGunCooldownProgress;
	public UISprite machineGunCooldownProgressOverlay;
	public UILabel machineGunCooldownUpgradePriceLabel;
	private int currentMachineGunCooldownProgressColor;

	//rocket
	private float rocketPower = 2f;
	public UIProgressBar rocketPowerProgress;
	private float currentRocketPowerProgress;
	public UISprite rocketPowerProgressOverlay;
	public UILabel rocketPowerUpgradePriceLabel;
	private int currentRocketPowerProgressColor;
	
	private float rocketCooldown = 10;	    
	public UIProgressBar rocketCooldownProgress;
	private float currentRocketCooldownProgress;
	public UISprite rocketCooldownProgressOverlay;
	public UILabel rocketCooldownUpgradePriceLabel;
	private int currentRocketCooldownProgressColor;

	//drill
	private float drillPower = 2f;
	public UIProgressBar drillPowerProgress;
	private float currentDrillPowerProgress;
	public UISprite drillPowerProgressOverlay;
	public UILabel drillPowerUpgradePriceLabel;
	private int currentDrillPowerProgressColor;
	
	private float drillCooldown = 10;	    
	public UIProgressBar drillCooldownProgress;
	private float currentDrillCooldownProgress;
	public UISprite drillCooldownProgressOverlay;
	public UILabel drillCooldownUpgradePriceLabel;
	private int currentDrillCooldownProgressColor;

	//uber laser
	private float uberLaserCooldown = 10;
	public UIProgressBar uberLaserCooldownProgress;
	private float currentUberLaserCooldownProgress;
	public UISprite uberLaserCooldownProgressOverlay;
	public UILabel uberLaserCooldownUpgradePriceLabel;
	private int currentUberLaserCooldownProgressColor;

	//hpBoost
	private float hpBoost = 0.1f;
	public UIProgressBar hpBoostProgress;
	private float currentHpBoostProgress;
	public UISprite hpBoostProgressOverlay;
	public UILabel hpBoostUpgradePriceLabel;
	private int currentHpBoostProgressColor;
	//slowBoost
	private float slowBoost = 2f;
	public UIProgressBar slowBoostProgress;
	private float currentSlowBoostProgress;
	public UISprite slowBoostProgressOverlay;
	public UILabel slowBoostUpgradePriceLabel;
	private int currentSlowBoostProgressColor;
	//fastBoost
	private float fastBoost = 1f;
	public UIProgressBar fastBoostProgress;
	private float currentFastBoostProgress;
	public UISprite fastBoostProgressOverlay;
	public UILabel fastBoostUpgradePriceLabel;
	private int currentFastBoostProgressColor;
	//quick energy
	private int power;
	/// <summary>
	/// Ten tints used in turn for the progress overlays. The array is created in Start, so
	/// LoadValues and the upgrade handlers index a null array if they run before Start.
	/// </summary>
	private UnityEngine.Color[] upgradeColors;
	public NotEnoughPowerDialog GetPowerDialog;
	public GetEnergyDialog getEnergyDialog;
	/// <summary>
	/// Stock of one-shot uses for a weapon. It is loaded from QuickShieldButtonsCount, starts at 3
	/// when no key exists, and each purchase adds one.
	/// </summary>
	private int quickShieldButtonsCount = 3;
	public UILabel quickShieldCountLabel;
	/// <summary>
	/// Price of one quick use. setVarablesDefault resets it to shieldQuickStartPrice, and nothing
	/// in this class raises it after a purchase.
	/// </summary>
	private int currentQuickShieldPrice = 10;
	public UILabel quickShieldPriceLabel;

	private int quickLittleLaserButtonsCount = 3;
	public UILabel quickLittleLaserCountLabel;
	private int currentQuickLittleLaserPrice = 10;
	public UILabel quickLittleLaserPriceLabel;

	private int quickFireThrowerButtonsCount = 3;
	public UILabel quickFireThrowerCountLabel;
	private int currentQuickFireThrowerPrice = 10;
	public UILabel quickFireThrowerPriceLabel;

	private int quickMachineGunButtonsCount = 3;
	public UILabel quickMachineGunCountLabel;
	private int currentQuickMachineGunPrice = 10;
	public UILabel quickMachineGunPriceLabel;

	private int quickRocketButtonsCount = 3;
	public UILabel quickRocketCountLabel;
	private int currentQuickRocketPrice = 10;
	public UILabel quickRocketPriceLabel;

	private int quickDrillButtonsCount = 3;
	public UILabel quickDrillCountLabel;
	private int currentQuickDrillPrice = 10;
	public UILabel quickDrillPriceLabel;

	private int quickUberLaserButtonsCount = 3;
	public UILabel quickUberLaserCountLabel;
	private int currentQuickUberLaserPrice = 10;
	public UILabel quickUberLaserPriceLabel;

	private int quickUltraSoundButtonsCount = 3;
	public UILabel quickUltraSoundCountLabel;
	private int currentQuickUltraSoundPrice = 10;
	public UILabel quickUltraSoundPriceLabel;
	//commeFrom
	private string comeFrom = "pause";
	//start values
	public float startHp = 120f;
	/// <summary>
	/// Start values are copied into the live stat fields by setVarablesDefault before each load. As
	/// public fields they take whatever the Inspector holds, so the values written here only apply
	/// when the Inspector leaves them unchanged.
	/// </summary>
	public float startShieldPower = 2f;
	public float startShieldCooldown = 10f;
	public float startFlameThrowerPower = 1f;
	public float startFlameThrowerCooldown = 5f;
	public float startMachineGunPower = 1f;
	public float startMachineGunCooldown = 5f;
	public float startLittleLaserPower = 1f;
	public float startLittleLaserCooldown = 5f;
	public float startRocketPower = 2f;
	public float startRocketCooldown = 10f;
	public float startDrillPower = 2f;
	public float startDrillCooldown = 10f;
	public float startHpBoost = 0.1f;
	public float startSlowBoost = 2f;
	public float startFastBoost = 1f;

	public float startUberLaserCooldown = 10f;

	/// <summary>
	/// Prices per purchase. Every upgrade charges the same start price each time, and the price is
	/// also written under a matching UpgradePrice key after each buy.
	/// </summary>
	public int hpStartPrice = 25;
	public int shieldPowerStartPrice = 30;
	public int shieldCooldownStartPrice = 25;
	public int shieldQuickStartPrice = 10;
	public int littleLaserPowerStartPrice = 25;
	public int littleLaserCooldownStartPrice = 25;
	public int littleLaserQuickStartPrice = 10;
	public int flameThrowerPowerStartPrice = 25;
	public int flameThrowerCooldownStartPrice = 25;
	public int flameThrowerQuickStartPrice = 10;
	public int machineGunPowerStartPrice = 25;
	public int machineGunCooldownStartPrice = 25;
	public int machineGunQuickStartPrice = 10;
	public int rocketPowerStartPrice = 25;
	public int rocketCooldownStartPrice = 25;
	public int rocketQuickStartPrice = 10;
	public int drillPowerStartPrice = 25;
	public int drillCooldownStartPrice = 25;
	public int drillQuickStartPrice = 10;
	public int uberLaserCooldownStartPrice = 25;
	public int uberLaserQuickStartPrice = 10;
	public int ultraSoundPrice = 10;
	public int hpBoostStartPrice = 25;
	public int slowBoostStartPrice = 25;
	public int fastBoostStartPrice = 25;
	//upgrade tabs
	public UIToggle shopTabToggle;
	/// <summary>
	/// Tab and section toggles. The tutorial disables their colliders so the player cannot leave
	/// the rocket section, and BuyBundle1 re-enables them.
	/// </summary>
	public UIToggle upgradeTabToggle;
	public UIToggle hpToggle;
	public UIToggle flameToggle;
	public UIToggle shieldToggle;
	public UIToggle rocketToggle;
	public UIToggle machGunToggle;
	public UIToggle laserToggle;
	public UIToggle drillToggle;
	public UIToggle uberLaserToggle;
	public UIToggle ulstrasoundToggle;
	public UIToggle boostsToggle;
	//adv
	public EarnedEnergyMenu energyEarnedMenu;
	/// <summary>
	/// Shown only when a rewarded video is ready in rewardedVideoZone; Show and Refresh re-check
	/// that each time.
	/// </summary>
	public GameObject ShowAdvButton;

	/// <summary>
	/// Tutorial arrows and the buttons the tutorial switches on and off one by one. ShowTutorial
	/// and BuyBundle1 set their enabled state directly.
	/// </summary>
	public GameObject TutorialArrows;
	public GameObject ExitArrow;
	public GameObject ToShopArrow;
	public GameObject ShopTutorialArrow;
	public Collider BuyRocketPowerBtn;
	public Collider BuyRocketCDBtn;
	public Collider BuyRocketQuickShotBtn;
	public Collider Buy1BundleBtn;
	public Collider Buy2BundleBtn;
	public Collider Buy3BundleBtn;
	public Collider Buy4BundleBtn;
	public Collider Buy5BundleBtn;
	public Collider Buy6BundleBtn;
	public Collider CloseBtn;
	public Collider GetEnergyBtn;
	public Collider GetPowerBtn;

	/// <summary>
	/// Shown by UpdgradeHP instead of charging when the HP cap for the current world has been
	/// reached.
	/// </summary>
	public BaseUIMenu HpUpgradedToMAXDialog;
	/// <summary>
	/// Inclusive bounds for the energy reward of a finished ad; ShowAdv adds 1 to the upper bound
	/// because the integer Random.Range excludes its maximum.
	/// </summary>
	public int minAdsRevard;
	public int maxAdsRevard;
	public UILabel bundle1Price;
	public UILabel bundle2Price;
	public UILabel bundle3Price;
	public UILabel bundle4Price;
	public UILabel bundle5Price;
	public UILabel bundle6Price;

	/// <summary>
	/// While true, Show locks the menu to the rocket upgrades, and the first successful rocket
	/// purchase points the player to the shop. BuyBundle1 clears it and stores
	/// upgrade_tutorial_complete.
	/// </summary>
	public bool showTutorial;
	/// <summary>
	/// World index derived in Start from the stored level. UpdgradeHP uses it to allow three HP
	/// upgrades per world.
	/// </summary>
	private int world;
	public UILabel[] TranslatableLabels;

	/// <summary>
	/// Thank-you dialog. Its amounts are set with SetBoughtAmount before each Show.
	/// </summary>
	public ThxForBuyMenu SuscessIAPDialog;
	#endregion
	#region methods
	/// <summary>
	/// Builds the colour table and works out the world number once, so both are fixed for this
	/// component's lifetime even if the stored level changes later.
	/// </summary>
	void Start () {
		base.Start();
		// The order of entries matters: a saved colour index selects its tint by position, so
		// reordering them changes how saved bars look.
		upgradeColors = new UnityEngine.Color[10];
		//LightBlue
		upgradeColors [0] = new UnityEngine.Color(105f/255, 208f/255, 1, 1);
		//Blue
		upgradeColors [1] = UnityEngine.Color.blue;		
		//magenta
		upgradeColors [2] = UnityEngine.Color.magenta;
		//Green
		upgradeColors [3] = UnityEngine.Color.green;		
		//grey
		upgradeColors [4] = UnityEngine.Color.grey;		
		//cyan
		upgradeColors [5] = UnityEngine.Color.cyan;		
		//red
		upgradeColors [6] = UnityEngine.Color.red;		
		//yellow
		upgradeColors [7] = UnityEngine.Color.yellow;		
		//black
		upgradeColors [8] = UnityEngine.Color.black;		
		//white
		upgradeColors [9] = UnityEngine.Color.white;

		// Defaults to level 1 when no Level key exists, which puts the player in world 1.
		int level = 1;
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("Level")){
			level = SecPlayerPrefs.SecurePlayerPrefs.GetInt("Level");
		}

		// Integer division puts ten levels in each world: level 1 gives 11/10 = 1 and level 11
		// gives 21/10 = 2.
		world = (level + 10) / 10;

		// Multiples of ten would otherwise open a new world one level early: level 10 gives 20/10
		// = 2, which this step lowers to 1, so levels 1 to 10 are world 1 and 11 to 20 are world
		// 2.
		if(level%10==0){
			world--;
		}

		// Level 0 gives 10/10 = 1, and the multiple-of-ten step lowers that to 0, so this keeps
		// the world at least 1 and the HP cap of world*3 above zero.
		if(world==0){
			world=1;
		}
	}

	//set variables values to start
	private void setVarablesDefault(){
		// Resets stats and quick prices to their start values so any key missing from
		// SecurePlayerPrefs falls back to a known value. Bar fills, colour indexes, balances and
		// quick counts are not reset here and keep their previous values if their keys are absent.
		maxHp = startHp;
		shieldPower = startShieldPower;
		shieldCooldown = startShieldCooldown;
		
		littleLaserPower = startLittleLaserPower;
		littleLaserCooldown = startLittleLaserCooldown;
		
		fireThrowerPower = startFlameThrowerPower;
		fireThrowerCooldown = startFlameThrowerCooldown;
		
		machineGunPower = startMachineGunPower;
		machineGunCooldown = startMachineGunCooldown;
		
		rocketPower = startRocketPower;
		rocketCooldown = startRocketCooldown;
		
		drillPower = startDrillPower;
		drillCooldown = startDrillCooldown;
		
		uberLaserCooldown = startUberLaserCooldown;
		
		hpBoost = startHpBoost;
		slowBoost = startSlowBoost;
		fastBoost = startFastBoost;	

		// Quick-use prices come only from these start fields; LoadValues does not read them from
		// storage.
		currentQuickShieldPrice = shieldQuickStartPrice;
		currentQuickLittleLaserPrice = littleLaserQuickStartPrice;
		currentQuickFireThrowerPrice = flameThrowerQuickStartPrice;
		currentQuickMachineGunPrice = machineGunQuickStartPrice;
		currentQuickRocketPrice = rocketQuickStartPrice;
		currentQuickDrillPrice = drillQuickStartPrice;
		currentQuickUberLaserPrice = uberLaserQuickStartPrice;
		currentQuickUltraSoundPrice = ultraSoundPrice;
	}

	/// <summary>
	/// Reads each stored key only if it exists, so Show and Refresh call setVarablesDefault first
	/// to give missing keys their default. It then clamps stats to their caps and repaints every
	/// bar, tint, price label and count. It needs Start to have built upgradeColors.
	/// </summary>
	private void LoadValues(){
		// energy and power are only overwritten when their keys exist; otherwise they keep their
		// values in memory.
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("energy")){
			energy = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("energy");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("donat_currency")){
			power = SecPlayerPrefs.SecurePlayerPrefs.GetInt("donat_currency");
		}
		//hp
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("HP")){
			// maxHp has no clamp on load; its limit is enforced per world at purchase time in
			// UpdgradeHP.
			maxHp = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("HP");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("HPProgress")){
			currentHPProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("HPProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentHPColor")){
			currentHpProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentHPColor");
		}
		//shieldPower
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("ShieldPower")){
			shieldPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("ShieldPower");
			// Caps stored shield power at 5, matching the cap UpdgradePowerShiled enforces, so a
			// larger stored value still shows MAX.
			if(shieldPower>5f){
				shieldPower = 5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("ShieldPowerProgress")){
			currentShieldPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("ShieldPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentShieldPowerColor")){
			currentShieldPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentShieldPowerColor");
		}
		//shieldCooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("ShieldCooldown")){
			// Cooldowns are floored at 0.5 on load. The shield label below only shows MAX at 1 or
			// less, which is the floor its own upgrade enforces.
			shieldCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("ShieldCooldown");
			if(shieldCooldown<0.5f){
				shieldCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("ShieldCooldownProgress")){
			currentShieldCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("ShieldCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentShieldCooldownColor")){
			currentShieldCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentShieldCooldownColor");
		}
		//little laser power
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("LittleLaserPower")){
			littleLaserPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("LittleLaserPower");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("LittleLaserPowerProgress")){
			currentLittleLaserPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("LittleLaserPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentLittleLaserPowerColor")){
			currentLittleLaserPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentLittleLaserPowerColor");
		}
		//little laser cooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("LittleLaserCooldown")){
			littleLaserCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("LittleLaserCooldown");
			if(littleLaserCooldown<0.5f){
				littleLaserCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("LittleLaserCooldownProgress")){
			currentLittleLaserCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("LittleLaserCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentLittleLaserCooldownColor")){
			currentLittleLaserCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentLittleLaserCooldownColor");
		}
		//flame thrower power
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FireThrowerPower")){
			fireThrowerPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FireThrowerPower");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FireThrowerPowerProgress")){
			currentFireThrowerPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FireThrowerPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentFireThrowerPowerColor")){
			currentFireThrowerPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentFireThrowerPowerColor");
		}
		//flame thrower cooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FireThrowerCooldown")){
			fireThrowerCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FireThrowerCooldown");
			if(fireThrowerCooldown<0.5f){
				fireThrowerCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FireThrowerCooldownProgress")){
			currentFireThrowerCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FireThrowerCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentFireThrowerCooldownColor")){
			currentFireThrowerCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentFireThrowerCooldownColor");
		}
		//machine gun power
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("MachineGunPower")){
			machineGunPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("MachineGunPower");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("MachineGunPowerProgress")){
			currentMachineGunPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("MachineGunPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentMachineGunPowerColor")){
			currentMachineGunPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentMachineGunPowerColor");
		}
		//machine gun cooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("MachineGunCooldown")){
			machineGunCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("MachineGunCooldown");
			if(machineGunCooldown<0.5f){
				machineGunCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("MachineGunCooldownProgress")){
			currentMachineGunCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("MachineGunCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentMachineGunCooldownColor")){
			currentMachineGunCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentMachineGunCooldownColor");
		}
		//rocket power
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("RocketPower")){
			rocketPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("RocketPower");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("RocketPowerProgress")){
			currentRocketPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("RocketPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentRocketPowerColor")){
			currentRocketPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentRocketPowerColor");
		}
		//rocket cooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("RocketCooldown")){
			rocketCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("RocketCooldown");
			if(rocketCooldown<0.5f){
				rocketCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("RocketCooldownProgress")){
			currentRocketCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("RocketCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentRocketCooldownColor")){
			currentRocketCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentRocketCooldownColor");
		}
		//drill power
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("DrillPower")){
			drillPower = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("DrillPower");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("DrillPowerProgress")){
			currentDrillPowerProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("DrillPowerProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentDrillPowerColor")){
			currentDrillPowerProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentDrillPowerColor");
		}
		//drill cooldown
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("DrillCooldown")){
			drillCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("DrillCooldown");
			if(drillCooldown<0.5f){
				drillCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("DrillCooldownProgress")){
			currentDrillCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("DrillCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentDrillCooldownColor")){
			currentDrillCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentDrillCooldownColor");
		}
		//uber laser
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("UberLaserCooldown")){
			uberLaserCooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("UberLaserCooldown");
			if(uberLaserCooldown<0.5f){
				uberLaserCooldown = 0.5f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("UberLaserCooldownProgress")){
			currentUberLaserCooldownProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("UberLaserCooldownProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentUberLaserCooldownColor")){
			currentUberLaserCooldownProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentUberLaserCooldownColor");
		}

		//hpBoost
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("HpBoost")){
			// Caps stored values at 0.4, the same cap UpdgradeBoostHp uses, so the MAX test below
			// can hold.
			hpBoost = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("HpBoost");
			if(hpBoost>0.4f){
				hpBoost = 0.4f;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("HpBoostProgress")){
			currentHpBoostProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("HpBoostProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentHpBoostColor")){
			currentHpBoostProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentHpBoostColor");
		}
		//slowBoost
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("SlowBoost")){
			// Caps stored values at 6, matching UpdgradeBoostSlow.
			slowBoost = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("SlowBoost");
			if(slowBoost>6){
				slowBoost = 6;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("SlowBoostProgress")){
			currentSlowBoostProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("SlowBoostProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentSlowBoostColor")){
			currentSlowBoostProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentSlowBoostColor");
		}
		//fastBoost
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FastBoost")){
			// Caps stored values at 5, matching UpdgradeBoostFast.
			fastBoost = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FastBoost");
			if(fastBoost>=5){
				fastBoost = 5;
			}
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("FastBoostProgress")){
			currentFastBoostProgress = SecPlayerPrefs.SecurePlayerPrefs.GetFloat("FastBoostProgress");
		}
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("CurrentFastBoostColor")){
			currentFastBoostProgressColor = SecPlayerPrefs.SecurePlayerPrefs.GetInt("CurrentFastBoostColor");
		}
		//quick energy shield
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickShieldButtonsCount")){
			// Quick counts keep their field values, 3 on first use, when their keys are absent.
			quickShieldButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickShieldButtonsCount");
		}
		//quick energy littleLaser
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickLittleLaserButtonsCount")){
			quickLittleLaserButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickLittleLaserButtonsCount");
		}
		//quick energy fireThrower
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickFireThrowerButtonsCount")){
			quickFireThrowerButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickFireThrowerButtonsCount");
		}
		//quick energy machineGun
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickMachineGunButtonsCount")){
			quickMachineGunButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickMachineGunButtonsCount");
		}
		//quick energy rocket
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickRocketButtonsCount")){
			quickRocketButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickRocketButtonsCount");
		}
		//quick energy drill
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickDrillButtonsCount")){
			quickDrillButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickDrillButtonsCount");
		}
		//quick energy uberLaser
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickUberLaserButtonsCount")){
			quickUberLaserButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickUberLaserButtonsCount");
		}
		//quick energy quickUltraSoundButtonsCount
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("QuickUltraSoundButtonsCount")){
			quickUltraSoundButtonsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("QuickUltraSoundButtonsCount");
		}

		// Energy is shown truncated toward zero, so 24.9 displays as 24 even though the price
		// checks use the full float.
		EnergyLabel.text = ((int)energy).ToString();
		DollarsLabel.text = power.ToString();
		//hp
		hpProgress.value = currentHPProgress;
		// The stored colour index must lie in 0..9 or this lookup throws.
		hpProgressOverlay.color = upgradeColors[currentHpProgressColor];
		// The HP price label always shows the fixed price; reaching the HP cap is reported by the
		// dialog in UpdgradeHP instead of a MAX label.
		hpUpgradePriceLabel.text = hpStartPrice.ToString();

		shieldPowerProgress.value = currentShieldPowerProgress;
		shieldPowerProgressOverlay.color = upgradeColors[currentShieldPowerProgressColor];
		// Each stat with a cap checks it here so a reopened menu shows MAX. Power stats have no
		// cap and always show their price.
		if(shieldPower<5f){
			shieldPowerUpgradePriceLabel.text = shieldPowerStartPrice.ToString();
		} else {
			shieldPowerUpgradePriceLabel.text = "MAX";
		}

		shieldCooldownProgress.value = currentShieldCooldownProgress;
		shieldCooldownProgressOverlay.color = upgradeColors[currentShieldCooldownProgressColor];
		// Shield cooldown counts as maxed at 1 or below, the floor UpdgradeCooldownShiled clamps
		// to.
		if(shieldCooldown>1f){
			shieldCooldownUpgradePriceLabel.text = shieldCooldownStartPrice.ToString();
		} else {
			shieldCooldownUpgradePriceLabel.text = "MAX";
		}

		littleLaserPowerProgress.value = currentLittleLaserPowerProgress;
		littleLaserPowerProgressOverlay.color = upgradeColors[currentLittleLaserPowerProgressColor];
		littleLaserPowerUpgradePriceLabel.text = littleLaserPowerStartPrice.ToString(); 

		littleLaserCooldownProgress.value = currentLittleLaserCooldownProgress;
		littleLaserCooldownProgressOverlay.color = upgradeColors[currentLittleLaserCooldownProgressColor];
		littleLaserCooldownUpgradePriceLabel.text = littleLaserCooldownStartPrice.ToString();

		fireThrowerPowerProgress.value = currentFireThrowerPowerProgress;
		fireThrowerPowerProgressOverlay.color = upgradeColors[currentFireThrowerPowerProgressColor];
		fireThrowerPowerUpgradePriceLabel.text = flameThrowerPowerStartPrice.ToString();

		fireThrowerCooldownProgress.value = currentFireThrowerCooldownProgress;
		fireThrowerCooldownProgressOverlay.color = upgradeColors[currentFireThrowerCooldownProgressColor];
		// The other cooldowns count as maxed once they reach the 0.5 floor.
		if(fireThrowerCooldown>0.5f){
			fireThrowerCooldownUpgradePriceLabel.text = flameThrowerCooldownStartPrice.ToString();
		} else {
			fireThrowerCooldownUpgradePriceLabel.text = "MAX";
		}

		machineGunPowerProgress.value = currentMachineGunPowerProgress;
		machineGunPowerProgressOverlay.color = upgradeColors[currentMachineGunPowerProgressColor];
		machineGunPowerUpgradePriceLabel.text = machineGunPowerStartPrice.ToString();
		
		machineGunCooldownProgress.value = currentMachineGunCooldownProgress;
		machineGunCooldownProgressOverlay.color = upgradeColors[currentMachineGunCooldownProgressColor];
		if(machineGunCooldown>0.5f){
			machineGunCooldownUpgradePriceLabel.text = machineGunCooldownStartPrice.ToString();
		} else {
			machineGunCooldownUpgradePriceLabel.text = "MAX";
		}

		rocketPowerProgress.value = currentRocketPowerProgress;
		rocketPowerProgressOverlay.color = upgradeColors[currentRocketPowerProgressColor];
		rocketPowerUpgradePriceLabel.text = rocketPowerStartPrice.ToString();

		rocketCooldownProgress.value = currentRocketCooldownProgress;
		rocketCooldownProgressOverlay.color = upgradeColors[currentRocketCooldownProgressColor];
		if(rocketCooldown>0.5f){
			rocketCooldownUpgradePriceLabel.text = rocketCooldownStartPrice.ToString();
		} else {
			rocketCooldownUpgradePriceLabel.text = "MAX";
		}

		drillPowerProgress.value = currentDrillPowerProgress;
		drillPowerProgressOverlay.color = upgradeColors[currentDrillPowerProgressColor];
		drillPowerUpgradePriceLabel.text = drillPowerStartPrice.ToString();
		
		drillCooldownProgress.value = currentDrillCooldownProgress;
		drillCooldownProgressOverlay.color = upgradeColors[currentDrillCooldownProgressColor];
		if(drillCooldown>0.5f){
			drillCooldownUpgradePriceLabel.text = drillCooldownStartPrice.ToString();
		} else {
			drillCooldownUpgradePriceLabel.text = "MAX";
		}

		uberLaserCooldownProgress.value = currentUberLaserCooldownProgress;
		uberLaserCooldownProgressOverlay.color = upgradeColors[currentUberLaserCooldownProgressColor];
		if(uberLaserCooldown>0.5f){
			uberLaserCooldownUpgradePriceLabel.text = uberLaserCooldownStartPrice.ToString();
		} else {
			uberLaserCooldownUpgradePriceLabel.text = "MAX";
		}

		hpBoostProgress.value = currentHpBoostProgress;
		hpBoostProgressOverlay.color = upgradeColors[currentHpBoostProgressColor];
		// Boosts count as maxed at their cap, using the same bounds LoadValues clamps to above.
		if(hpBoost<0.4f){
			hpBoostUpgradePriceLabel.text = hpBoostStartPrice.ToString();
		} else {
			hpBoostUpgradePriceLabel.text = "MAX";
		}

		slowBoostProgress.value = currentSlowBoostProgress;
		slowBoostProgressOverlay.color = upgradeColors[currentSlowBoostProgressColor];
		if(slowBoost<6){
			slowBoostUpgradePriceLabel.text = slowBoostStartPrice.ToString();
		} else {
			slowBoostUpgradePriceLabel.text = "MAX";
		}

		fastBoostProgress.value = currentFastBoostProgress;
		fastBoostProgressOverlay.color = upgradeColors[currentFastBoostProgressColor];
		if(fastBoost<5){
			fastBoostUpgradePriceLabel.text = fastBoostStartPrice.ToString();
		} else {
			fastBoostUpgradePriceLabel.text = "MAX";
		}

		// Count labels show stock on hand; price labels show the price of one more unit.
		quickShieldCountLabel.text = quickShieldButtonsCount.ToString();
		quickShieldPriceLabel.text = currentQuickShieldPrice.ToString();				

		quickLittleLaserCountLabel.text = quickLittleLaserButtonsCount.ToString();
		quickLittleLaserPriceLabel.text = currentQuickLittleLaserPrice.ToString();	

		quickFireThrowerCountLabel.text = quickFireThrowerButtonsCount.ToString();
		quickFireThrowerPriceLabel.text = currentQuickFireThrowerPrice.ToString();	

		quickMachineGunCountLabel.text = quickMachineGunButtonsCount.ToString();
		quickMachineGunPriceLabel.text = currentQuickMachineGunPrice.ToString();	

		quickRocketCountLabel.text = quickRocketButtonsCount.ToString();
		quickRocketPriceLabel.text = currentQuickRocketPrice.ToString();	

		quickDrillCountLabel.text = quickDrillButtonsCount.ToString();
		quickDrillPriceLabel.text = currentQuickDrillPrice.ToString();	


		quickUberLaserCountLabel.text = quickUberLaserButtonsCount.ToString();
		quickUberLaserPriceLabel.text = currentQuickUberLaserPrice.ToString();	

		quickUltraSoundCountLabel.text = quickUltraSoundButtonsCount.ToString();
		quickUltraSoundPriceLabel.text = currentQuickUltraSoundPrice.ToString();	
	}

	/// <summary>
	/// Charges hpStartPrice for +10 max HP, limited to three purchases per world. The energy check
	/// comes first, so a player who is short of energy gets the get-energy dialog even when HP is
	/// already at its cap.
	/// </summary>
	public void UpdgradeHP(){
		if(energy>=hpStartPrice){
			// With startHp 120 in world 1, three purchases bring maxHp to 150 and (150-120)/10 = 3
			// ≥ 3, so the fourth attempt shows the cap dialog; world 2 allows up to 180. Changing
			// startHp in the Inspector shifts this ceiling with it.
			if((maxHp-startHp)/10f>=world*3){
				//show info dialog
				HpUpgradedToMAXDialog.Show();
				// Disables every collider under the menu while the cap dialog is up;
				// ActivateControls turns them back on.
				DeactivateControls();				
				return;
			}
			// The state is changed in memory first and then persisted below. The balance and the
			// stat are saved as separate calls, not as one atomic write.
			energy-= hpStartPrice;
			maxHp+=10;
			// The bar fills in fifths: from 0.9 it goes to 1.1, which is greater than 1, so it
			// wraps to 0.1 and the tint moves to the next colour.
			currentHPProgress+=.2f;
			if(currentHPProgress>1){
				currentHPProgress--;
				currentHpProgressColor++;
				if(currentHpProgressColor>9){
					currentHpProgressColor = 0;
				}
			}
			// Each change is written straight to SecurePlayerPrefs, so it survives even if the
			// menu closes without another save.
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("HP",maxHp);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("HPProgress",currentHPProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("HPUpgradePrice",hpStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentHPColor",currentHpProgressColor);
			hpProgress.value = currentHPProgress;
			hpUpgradePriceLabel.text = hpStartPrice.ToString();
			hpProgressOverlay.color = upgradeColors[currentHpProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Adds 0.2 shield power per purchase up to 5. Once maxed it returns silently without charging,
	/// because the cap check sits inside the branch where energy is enough.
	/// </summary>
	public void UpdgradePowerShiled(){
		if(energy>=shieldPowerStartPrice){
			// Stops further charges at the cap. The MAX label was already set when the cap was
			// reached or by LoadValues.
			if(shieldPower >= 5f){
				return;
			}
			energy-= shieldPowerStartPrice;
			// From the default start of 2, fifteen steps of 0.2 cover the gap to 5. Float rounding
			// can leave the sum just off 5, which the >= test and the clamp below absorb.
			shieldPower+=.2f;
			
			if(shieldPower>=5f){
				shieldPower = 5f;
				shieldPowerUpgradePriceLabel.text = "MAX";
				// Setting the fill to 0.8 just before the +0.2 below leaves the bar exactly full
				// at 1. That is not greater than 1, so the wrap does not fire and the colour does
				// not change.
				currentShieldPowerProgress = 0.8f;
				MasterSurgentAchievement();
			}
			// Runs on every purchase, including the one that reaches the cap, so the bar and
			// colour move one step per purchase.
			currentShieldPowerProgress+=.2f;
			if(currentShieldPowerProgress>1){
				currentShieldPowerProgress--;
				currentShieldPowerProgressColor++;
				if(currentShieldPowerProgressColor>9){
					currentShieldPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("ShieldPower",shieldPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("ShieldPowerProgress",currentShieldPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("ShieldPowerUpgradePrice",shieldPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentShieldPowerColor",currentShieldPowerProgressColor);
			shieldPowerProgress.value = currentShieldPowerProgress;
			shieldPowerProgressOverlay.color = upgradeColors[currentShieldPowerProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			// Always true here, since the outer test already failed on energy; unlike the boosts,
			// the else branch cannot be reached by being at the cap.
			if(energy<shieldPowerStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Cuts shield cooldown by 1 per purchase down to a floor of 1: from the default 10 that is
	/// nine purchases.
	/// </summary>
	public void UpdgradeCooldownShiled(){
		if(energy>=shieldCooldownStartPrice){
			// Refuses to charge once the floor is reached; the label already reads MAX.
			if(shieldCooldown <= 1f){
				return;
			}
			energy-= shieldCooldownStartPrice;
			shieldCooldown-=1;
			
			// The clamp keeps the stored value at exactly 1, which is the value LoadValues tests
			// for its MAX label.
			if(shieldCooldown<=1f){
				shieldCooldown = 1f;
				shieldCooldownUpgradePriceLabel.text = "MAX";
				currentShieldCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentShieldCooldownProgress+=.2f;
			if(currentShieldCooldownProgress>1){
				currentShieldCooldownProgress--;
				currentShieldCooldownProgressColor++;
				if(currentShieldCooldownProgressColor>9){
					currentShieldCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("ShieldCooldown",shieldCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("ShieldCooldownProgress",currentShieldCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("ShieldCooldownUpgradePrice",shieldCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentShieldCooldownColor",currentShieldCooldownProgressColor);
			shieldCooldownProgress.value = currentShieldCooldownProgress;
			shieldCooldownProgressOverlay.color = upgradeColors[currentShieldCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<shieldCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Doubles little laser power per purchase with no cap: 1 becomes 2, then 4, then 8. The label
	/// always shows the same price.
	/// </summary>
	public void UpdgradePowerLittleLaser(){
		if(energy>=littleLaserPowerStartPrice){
			energy-= littleLaserPowerStartPrice;
			// Repeated doubling of a float grows without bound here. After a very large number of
			// purchases it would reach float infinity rather than wrapping.
			littleLaserPower *= 2f;
			currentLittleLaserPowerProgress+=.2f;
			if(currentLittleLaserPowerProgress>1){
				currentLittleLaserPowerProgress--;
				currentLittleLaserPowerProgressColor++;
				if(currentLittleLaserPowerProgressColor>9){
					currentLittleLaserPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("LittleLaserPower",littleLaserPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("LittleLaserPowerProgress",currentLittleLaserPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("LittleLaserPowerUpgradePrice",littleLaserPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentLittleLaserPowerColor",currentLittleLaserPowerProgressColor);
			littleLaserPowerProgress.value = currentLittleLaserPowerProgress;
			littleLaserPowerUpgradePriceLabel.text = littleLaserPowerStartPrice.ToString(); 
			littleLaserPowerProgressOverlay.color = upgradeColors[currentLittleLaserPowerProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Cuts little laser cooldown by 0.3 per purchase down to 0.5. From the default 5, fifteen
	/// steps of 0.3 cover the 4.5 gap.
	/// </summary>
	public void UpdgradeCooldownLittleLaser(){
		if(energy>=littleLaserCooldownStartPrice){
			if(littleLaserCooldown <= .5f){
				return;
			}
			energy-= littleLaserCooldownStartPrice;
			// After the subtraction the value can drop below the floor, for example 0.7 - 0.3 =
			// 0.4, so the clamp below brings it back to 0.5.
			littleLaserCooldown-=.3f;

			// Reaching the floor also unlocks the achievement and sets the bar to end full.
			if(littleLaserCooldown<=0.5f){
				littleLaserCooldown = 0.5f;
				littleLaserCooldownUpgradePriceLabel.text = "MAX";
				currentLittleLaserCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentLittleLaserCooldownProgress+=.2f;
			if(currentLittleLaserCooldownProgress>1){
				currentLittleLaserCooldownProgress--;
				currentLittleLaserCooldownProgressColor++;
				if(currentLittleLaserCooldownProgressColor>9){
					currentLittleLaserCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("LittleLaserCooldown",littleLaserCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("LittleLaserCooldownProgress",currentLittleLaserCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("LittleLaserCooldownUpgradePrice",littleLaserCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentLittleLaserCooldownColor",currentLittleLaserCooldownProgressColor);
			littleLaserCooldownProgress.value = currentLittleLaserCooldownProgress;
			littleLaserCooldownProgressOverlay.color = upgradeColors[currentLittleLaserCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<littleLaserCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Same doubling scheme as the little laser, applied to the flame thrower and saved under the
	/// FireThrower keys.
	/// </summary>
	public void UpdgradePowerFireThrower(){
		if(energy>=flameThrowerPowerStartPrice){
			energy-= flameThrowerPowerStartPrice;
			fireThrowerPower *= 2f;
			currentFireThrowerPowerProgress+=.2f;
			if(currentFireThrowerPowerProgress>1){
				currentFireThrowerPowerProgress--;
				currentFireThrowerPowerProgressColor++;
				if(currentFireThrowerPowerProgressColor>9){
					currentFireThrowerPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FireThrowerPower",fireThrowerPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FireThrowerPowerProgress",currentFireThrowerPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("FireThrowerPowerUpgradePrice",flameThrowerPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentFireThrowerPowerColor",currentFireThrowerPowerProgressColor);
			fireThrowerPowerProgress.value = currentFireThrowerPowerProgress;
			fireThrowerPowerUpgradePriceLabel.text = flameThrowerPowerStartPrice.ToString();
			fireThrowerPowerProgressOverlay.color = upgradeColors[currentFireThrowerPowerProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Same 0.3 step and 0.5 floor as the little laser cooldown, for the flame thrower.
	/// </summary>
	public void UpdgradeCooldownFireThrower(){
		if(energy>=flameThrowerCooldownStartPrice){
			if(fireThrowerCooldown <= .5f){
				return;
			}
			energy-=flameThrowerCooldownStartPrice;
			fireThrowerCooldown -=.3f;
			
			if(fireThrowerCooldown<=0.5f){
				fireThrowerCooldown = 0.5f;
				fireThrowerCooldownUpgradePriceLabel.text = "MAX";
				currentFireThrowerCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentFireThrowerCooldownProgress+=.2f;
			if(currentFireThrowerCooldownProgress>1){
				currentFireThrowerCooldownProgress--;
				currentFireThrowerCooldownProgressColor++;
				if(currentFireThrowerCooldownProgressColor>9){
					currentFireThrowerCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FireThrowerCooldown",fireThrowerCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FireThrowerCooldownProgress",currentFireThrowerCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("FireThrowerCooldownUpgradePrice",flameThrowerCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentFireThrowerCooldownColor",currentFireThrowerCooldownProgressColor);
			fireThrowerCooldownProgress.value = currentFireThrowerCooldownProgress;
			fireThrowerCooldownProgressOverlay.color = upgradeColors[currentFireThrowerCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<flameThrowerCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Doubles machine gun power with no cap, in the same way as the other power upgrades.
	/// </summary>
	public void UpdgradePowerMachineGun(){
		if(energy>=machineGunPowerStartPrice){
			energy-= machineGunPowerStartPrice;
			machineGunPower *= 2f;
			currentMachineGunPowerProgress+=.2f;
			if(currentMachineGunPowerProgress>1){
				currentMachineGunPowerProgress--;
				currentMachineGunPowerProgressColor++;
				if(currentMachineGunPowerProgressColor>9){
					currentMachineGunPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("MachineGunPower",machineGunPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("MachineGunPowerProgress",currentMachineGunPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("MachineGunPowerUpgradePrice",machineGunPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentMachineGunPowerColor",currentMachineGunPowerProgressColor);
			machineGunPowerProgress.value = currentMachineGunPowerProgress;
			machineGunPowerUpgradePriceLabel.text = machineGunPowerStartPrice.ToString();
			machineGunPowerProgressOverlay.color = upgradeColors[currentMachineGunPowerProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Machine gun cooldown drops by 0.3 per purchase down to 0.5.
	/// </summary>
	public void UpdgradeCooldownMachineGun(){
		if(energy>=machineGunCooldownStartPrice){
			if(machineGunCooldown <= .5f){
				return;
			}
			energy-= machineGunCooldownStartPrice;
			machineGunCooldown -= .3f;
			
			if(machineGunCooldown<=0.5f){
				machineGunCooldown = 0.5f;
				machineGunCooldownUpgradePriceLabel.text = "MAX";
				currentMachineGunCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentMachineGunCooldownProgress+=.2f;
			if(currentMachineGunCooldownProgress>1){
				currentMachineGunCooldownProgress--;
				currentMachineGunCooldownProgressColor++;
				if(currentMachineGunCooldownProgressColor>9){
					currentMachineGunCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("MachineGunCooldown",machineGunCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("MachineGunCooldownProgress",currentMachineGunCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("MachineGunCooldownUpgradePrice",machineGunCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentMachineGunCooldownColor",currentMachineGunCooldownProgressColor);
			machineGunCooldownProgress.value = currentMachineGunCooldownProgress;
			machineGunCooldownProgressOverlay.color = upgradeColors[currentMachineGunCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<machineGunCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Doubles rocket power. This is also one of the three purchases the tutorial allows, so a
	/// successful buy here moves the tutorial on to the shop step.
	/// </summary>
	public void UpdgradePowerRocket(){
		if(energy>=rocketPowerStartPrice){
			energy-= rocketPowerStartPrice;
			rocketPower *= 2f;
			currentRocketPowerProgress+=.2f;
			if(currentRocketPowerProgress>1){
				currentRocketPowerProgress--;
				currentRocketPowerProgressColor++;
				if(currentRocketPowerProgressColor>9){
					currentRocketPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("RocketPower",rocketPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("RocketPowerProgress",currentRocketPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("RocketPowerUpgradePrice",rocketPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentRocketPowerColor",currentRocketPowerProgressColor);
			rocketPowerProgress.value = currentRocketPowerProgress;
			rocketPowerUpgradePriceLabel.text = rocketPowerStartPrice.ToString();
			rocketPowerProgressOverlay.color = upgradeColors[currentRocketPowerProgressColor];
			
			EnergyLabel.text = ((int)energy).ToString();
			// Unlocks only the shop tab's collider and swaps the arrows to point at the shop. The
			// first bundle's price label is set to read 0.00$ because BuyBundle1 grants it without
			// a store purchase while the tutorial runs.
			if(showTutorial){
				shopTabToggle.GetComponent<Collider>().enabled = true;
				TutorialArrows.SetActive(false);
				ToShopArrow.SetActive(true);
				ShopTutorialArrow.SetActive(true);
				bundle1Price.text = "0.00$";
			}
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Rocket cooldown drops by 0.5 per purchase: from the default 10, nineteen purchases reach the
	/// 0.5 floor. Hitting the early return at the floor skips the tutorial step below.
	/// </summary>
	public void UpdgradeCooldownRocket(){
		if(energy>=rocketCooldownStartPrice){
			if(rocketCooldown <= 0.5f){
				return;
			}
			energy-= rocketCooldownStartPrice;
			rocketCooldown -= .5f;

			if(rocketCooldown <= 0.5f){
				rocketCooldown = 0.5f;
				rocketCooldownUpgradePriceLabel.text = "MAX";
				currentRocketCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentRocketCooldownProgress+=0.2f;
			if(currentRocketCooldownProgress>1){
				currentRocketCooldownProgress--;
				currentRocketCooldownProgressColor++;
				if(currentRocketCooldownProgressColor>9){
					currentRocketCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("RocketCooldown",rocketCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("RocketCooldownProgress",currentRocketCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("RocketCooldownUpgradePrice",rocketCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentRocketCooldownColor",currentRocketCooldownProgressColor);
			rocketCooldownProgress.value = currentRocketCooldownProgress;
			rocketCooldownProgressOverlay.color = upgradeColors[currentRocketCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();

			// The same tutorial step as in UpdgradePowerRocket; whichever rocket purchase comes
			// first triggers it.
			if(showTutorial){
				shopTabToggle.GetComponent<Collider>().enabled = true;
				TutorialArrows.SetActive(false);
				ToShopArrow.SetActive(true);
				ShopTutorialArrow.SetActive(true);
				bundle1Price.text = "0.00$";
			}
		} else {
			if(energy<rocketCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Doubles drill power with no cap.
	/// </summary>
	public void UpdgradePowerDrill(){
		if(energy>=drillPowerStartPrice){
			energy-= drillPowerStartPrice;
			drillPower *= 2f;
			currentDrillPowerProgress+=.2f;
			if(currentDrillPowerProgress>1){
				currentDrillPowerProgress--;
				currentDrillPowerProgressColor++;
				if(currentDrillPowerProgressColor>9){
					currentDrillPowerProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("DrillPower",drillPower);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("DrillPowerProgress",currentDrillPowerProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("DrillPowerUpgradePrice",drillPowerStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentDrillPowerColor",currentDrillPowerProgressColor);
			drillPowerProgress.value = currentDrillPowerProgress;
			drillPowerUpgradePriceLabel.text = drillPowerStartPrice.ToString();
			drillPowerProgressOverlay.color = upgradeColors[currentDrillPowerProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	/// <summary>
	/// Drill cooldown drops by 0.5 per purchase to the 0.5 floor; from the default 10 that is
	/// nineteen purchases.
	/// </summary>
	public void UpdgradeCooldownDrill(){
		if(energy>=drillCooldownStartPrice){
			if(drillCooldown <= 0.5f){
				return;
			}
			energy-= drillCooldownStartPrice;
			drillCooldown -= .5f;
			
			if(drillCooldown<=0.5f){
				drillCooldown = 0.5f;
				drillCooldownUpgradePriceLabel.text = "MAX";
				currentDrillCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentDrillCooldownProgress+=.2f;
			if(currentDrillCooldownProgress>1){
				currentDrillCooldownProgress--;
				currentDrillCooldownProgressColor++;
				if(currentDrillCooldownProgressColor>9){
					currentDrillCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("DrillCooldown",drillCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("DrillCooldownProgress",currentDrillCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("DrillCooldownUpgradePrice",drillCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentDrillCooldownColor",currentDrillCooldownProgressColor);
			drillCooldownProgress.value = currentDrillCooldownProgress;
			drillCooldownProgressOverlay.color = upgradeColors[currentDrillCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<drillCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	/// <summary>
	/// Uber laser has only a cooldown upgrade: 0.5 per purchase, floored at 0.5.
	/// </summary>
	public void UpdgradeCooldownUberLaser(){
		if(energy>=uberLaserCooldownStartPrice){
			if(uberLaserCooldown <= 0.5f){
				return;
			}
			energy-= uberLaserCooldownStartPrice;
			uberLaserCooldown-=.5f;

			if(uberLaserCooldown <= 0.5f){
				uberLaserCooldown = 0.5f;
				uberLaserCooldownUpgradePriceLabel.text = "MAX";
				currentUberLaserCooldownProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentUberLaserCooldownProgress+=0.2f;
			if(currentUberLaserCooldownProgress>1){
				currentUberLaserCooldownProgress--;
				currentUberLaserCooldownProgressColor++;
				if(currentUberLaserCooldownProgressColor>9){
					currentUberLaserCooldownProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("UberLaserCooldown",uberLaserCooldown);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("UberLaserCooldownProgress",currentUberLaserCooldownProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("UberLaserCooldownUpgradePrice",uberLaserCooldownStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentUberLaserCooldownColor",currentUberLaserCooldownProgressColor);
			uberLaserCooldownProgress.value = currentUberLaserCooldownProgress;
			uberLaserCooldownProgressOverlay.color = upgradeColors[currentUberLaserCooldownProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			if(energy<uberLaserCooldownStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	public void UpdgradeBoostHp(){
		//be careful with this constant!
		if(energy>=hpBoostStartPrice && hpBoost<0.4f){
			// The cap is part of the entry test here, so at 0.4 the method falls through to the
			// else branch instead of returning early.
			energy-= hpBoostStartPrice;
			// From the default 0.1, twenty steps of 0.015 add 0.3 and reach 0.4. Changing either
			// the step or the cap changes the purchase count, and LoadValues clamps to the same
			// 0.4.
			hpBoost+=0.015f;
			
			// Float rounding after twenty steps may land just below 0.4, which would allow one
			// more purchase before the clamp applies.
			if(hpBoost>=0.4f){
				hpBoost = 0.4f;
				hpBoostUpgradePriceLabel.text = "MAX";
				currentHpBoostProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentHpBoostProgress+=.2f;
			if(currentHpBoostProgress>1){
				currentHpBoostProgress--;
				currentHpBoostProgressColor++;
				if(currentHpBoostProgressColor>9){
					currentHpBoostProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("HpBoost",hpBoost);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("HpBoostProgress",currentHpBoostProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("HpBoostUpgradePrice",hpBoostStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentHpBoostColor",currentHpBoostProgressColor);
			hpBoostProgress.value = currentHpBoostProgress;
			hpBoostProgressOverlay.color = upgradeColors[currentHpBoostProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			// Filters out the case where energy is enough but the boost is already at its cap, so
			// a maxed boost does nothing instead of opening the get-energy dialog.
			if(energy<hpBoostStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	public void UpdgradeBoostSlow(){
		// Slow boost rises by 0.2 up to 6: from the default 2 that is twenty purchases.
		if(energy>=slowBoostStartPrice && slowBoost<6){
			energy-= slowBoostStartPrice;
			// The next test clamps to exactly 6, the value LoadValues also caps at.
			slowBoost+=.2f;

			if(slowBoost>=6){
				slowBoost = 6;
				slowBoostUpgradePriceLabel.text = "MAX";
				currentSlowBoostProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentSlowBoostProgress+=.2f;
			if(currentSlowBoostProgress>1){
				currentSlowBoostProgress--;
				currentSlowBoostProgressColor++;
				if(currentSlowBoostProgressColor>9){
					currentSlowBoostProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("SlowBoost",slowBoost);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("SlowBoostProgress",currentSlowBoostProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("SlowBoostUpgradePrice",slowBoostStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentSlowBoostColor",currentSlowBoostProgressColor);
			slowBoostProgress.value = currentSlowBoostProgress;
			slowBoostProgressOverlay.color = upgradeColors[currentSlowBoostProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			// As with the HP boost, stops the get-energy dialog from opening when the boost is
			// maxed and energy is enough.
			if(energy<slowBoostStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}
	
	public void UpdgradeBoostFast(){
		// Fast boost rises by 0.2 up to 5: from the default 1 that is twenty purchases.
		if(energy>=fastBoostStartPrice && fastBoost<5){
			energy-= fastBoostStartPrice;
			// Reaching 5 or more snaps to 5 and unlocks the achievement.
			fastBoost+=.2f;

			if(fastBoost>=5){
				fastBoost = 5;
				fastBoostUpgradePriceLabel.text = "MAX";
				currentFastBoostProgress = 0.8f;
				MasterSurgentAchievement();
			}
			currentFastBoostProgress+=.2f;
			if(currentFastBoostProgress>1){
				currentFastBoostProgress--;
				currentFastBoostProgressColor++;
				if(currentFastBoostProgressColor>9){
					currentFastBoostProgressColor = 0;
				}
			}
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FastBoost",fastBoost);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("FastBoostProgress",currentFastBoostProgress);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("FastBoostUpgradePrice",fastBoostStartPrice);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("CurrentFastBoostColor",currentFastBoostProgressColor);
			fastBoostProgress.value = currentFastBoostProgress;
			fastBoostProgressOverlay.color = upgradeColors[currentFastBoostProgressColor];
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			// Same guard as the other boosts: only a real shortage of energy opens the dialog.
			if(energy<fastBoostStartPrice){
				OpendGetMoreEnergyDialog();
			}
		}
	}

	//energy shield
	public void AddQuickenergyShield(){
		// Buys one extra quick use for energy at a flat price. The count has no upper limit, and
		// the price label is repainted even though the price does not change.
		if(energy>=currentQuickShieldPrice){
			energy-= currentQuickShieldPrice;
			quickShieldButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickShieldButtonsCount",quickShieldButtonsCount);
			quickShieldCountLabel.text = quickShieldButtonsCount.ToString();
			quickShieldPriceLabel.text = currentQuickShieldPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//littleLaser
	public void AddQuickenergyLittleLaser(){
		// Same flat-price quick buy for the little laser.
		if(energy>=currentQuickLittleLaserPrice){
			energy-= currentQuickLittleLaserPrice;
			quickLittleLaserButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickLittleLaserButtonsCount",quickLittleLaserButtonsCount);
			quickLittleLaserCountLabel.text = quickLittleLaserButtonsCount.ToString();
			quickLittleLaserPriceLabel.text = currentQuickLittleLaserPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//fireThrower
	public void AddQuickenergyFireThrower(){
		// Same flat-price quick buy for the flame thrower.
		if(energy>=currentQuickFireThrowerPrice){
			energy-= currentQuickFireThrowerPrice;
			quickFireThrowerButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickFireThrowerButtonsCount",quickFireThrowerButtonsCount);
			quickFireThrowerCountLabel.text = quickFireThrowerButtonsCount.ToString();
			quickFireThrowerPriceLabel.text = currentQuickFireThrowerPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//machinegun
	public void AddQuickenergyMachinegun(){
		// Same flat-price quick buy for the machine gun.
		if(energy>=currentQuickMachineGunPrice){
			energy-= currentQuickMachineGunPrice;
			quickMachineGunButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickMachineGunButtonsCount",quickMachineGunButtonsCount);
			quickMachineGunCountLabel.text = quickMachineGunButtonsCount.ToString();
			quickMachineGunPriceLabel.text = currentQuickMachineGunPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//rocket
	public void AddQuickenergyRocket(){
		// Quick rocket uses are the third purchase the tutorial allows, so a successful buy here
		// also advances it to the shop step.
		if(energy>=currentQuickRocketPrice){
			energy-= currentQuickRocketPrice;
			quickRocketButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickRocketButtonsCount",quickRocketButtonsCount);
			quickRocketCountLabel.text = quickRocketButtonsCount.ToString();
			quickRocketPriceLabel.text = currentQuickRocketPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
			
			// Repeats the tutorial hand-off in UpdgradePowerRocket and UpdgradeCooldownRocket;
			// running it more than once sets the same states again.
			if(showTutorial){
				shopTabToggle.GetComponent<Collider>().enabled = true;
				TutorialArrows.SetActive(false);
				ToShopArrow.SetActive(true);
				ShopTutorialArrow.SetActive(true);
				bundle1Price.text = "0.00$";
			}
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//drill
	public void AddQuickenergyDrill(){
		// Same flat-price quick buy for the drill.
		if(energy>=currentQuickDrillPrice){
			energy-= currentQuickDrillPrice;
			quickDrillButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickDrillButtonsCount",quickDrillButtonsCount);
			quickDrillCountLabel.text = quickDrillButtonsCount.ToString();
			quickDrillPriceLabel.text = currentQuickDrillPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}
	
	//uber laser
	public void AddQuickenergyUberLaser(){
		// Same flat-price quick buy for the uber laser.
		if(energy>=currentQuickUberLaserPrice){
			energy-= currentQuickUberLaserPrice;
			quickUberLaserButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickUberLaserButtonsCount",quickUberLaserButtonsCount);
			quickUberLaserCountLabel.text = quickUberLaserButtonsCount.ToString();
			quickUberLaserPriceLabel.text = currentQuickUberLaserPrice.ToString();	
			
			EnergyLabel.text = ((int)energy).ToString();
		} else {
			OpendGetMoreEnergyDialog();
		}
	}

	//ultrasound
	public void AddQuickenergyUltraSound(){
		// The only quick buy paid in the premium balance. It saves donat_currency rather than
		// energy and sends a shortfall to the get-power dialog.
		if(power>=ultraSoundPrice){
			power -= ultraSoundPrice;
			quickUltraSoundButtonsCount++;
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("donat_currency",power);
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("QuickUltraSoundButtonsCount",quickUltraSoundButtonsCount);
			quickUltraSoundCountLabel.text = quickUltraSoundButtonsCount.ToString();
			DollarsLabel.text = power.ToString();
		} else {
			OpendGetMorePowerDialog();
		}
	}

	/// <summary>
	/// Called each time a capped upgrade reaches its limit. It only reports the achievement on
	/// Android or iOS while the game service is connected, and nothing is queued for later.
	/// </summary>
	private void MasterSurgentAchievement(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			// When the service is not connected the unlock is skipped, but the stat still reaches
			// its cap, so the MAX path does not call this again for that stat.
			if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED){
				SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("achievement_master_surgent");
			}
		}
	}

	/// <summary>
	/// Entry point for opening the menu. It sets the ad button, resets and reloads every value,
	/// then shows the menu; when the tutorial flag is on it opens the rocket section and locks the
	/// other controls.
	/// </summary>
	public void Show(){
		// Reads ad readiness only at open time; an ad that becomes ready later is not shown until
		// Refresh or the next Show.
		if(Advertisement.isReady("rewardedVideoZone")){
			ShowAdvButton.SetActive(true);
		} else {
			ShowAdvButton.SetActive(false);
		}
		// Order matters: defaults first, so that LoadValues only overwrites what storage actually
		// holds.
		setVarablesDefault();
		LoadValues();
		// ExitArrow is null-checked here, but BuyBundle1 uses it without a check during the
		// tutorial.
		if(ExitArrow!=null){
			ExitArrow.SetActive(false);
		}
		// The base menu is shown before the tutorial locks run, so the lock applies to the menu as
		// it is displayed.
		base.Show();
		// OpenRocketUpgrade runs before ShowTutorial because ShowTutorial disables the very toggle
		// colliders a player would use to change section.
		if(showTutorial){
			OpenRocketUpgrade();
			ShowTutorial();
		}
	}

	/// <summary>
	/// Disables every tab and utility control except the three rocket purchase buttons, then shows
	/// the arrows. ActivateControls or BuyBundle1 undoes this.
	/// </summary>
	private void ShowTutorial(){
		shopTabToggle.GetComponent<Collider>().enabled = false;
		upgradeTabToggle.GetComponent<Collider>().enabled = false;
		hpToggle.GetComponent<Collider>().enabled = false;
		shieldToggle.GetComponent<Collider>().enabled = false;
		flameToggle.GetComponent<Collider>().enabled = false;
		machGunToggle.GetComponent<Collider>().enabled = false;
		laserToggle.GetComponent<Collider>().enabled = false;
		drillToggle.GetComponent<Collider>().enabled = false;
		uberLaserToggle.GetComponent<Collider>().enabled = false;
		ulstrasoundToggle.GetComponent<Collider>().enabled = false;
		boostsToggle.GetComponent<Collider>().enabled = false;
		//buttons
		GetEnergyBtn.enabled = false;
		// Closing, buying more currency and watching ads are all blocked so the player cannot
		// leave the tutorial path.
		GetPowerBtn.enabled = false;
		CloseBtn.enabled = false;
		ShowAdvButton.GetComponent<Collider>().enabled = false;

		// Explicitly enables these because an earlier DeactivateControls may have turned them off.
		BuyRocketPowerBtn.enabled = true;
		BuyRocketCDBtn.enabled = true;
		BuyRocketQuickShotBtn.enabled = true;
		// Arrows stay up until one of the rocket purchases hides them.
		TutorialArrows.SetActive(true);
	}

	/// <summary>
	/// Clears eight section toggles so that setting one afterwards leaves a single section open.
	/// </summary>
	private void HideAllUpgradeTabs(){
		hpToggle.value = false;
		flameToggle.value = false;
		shieldToggle.value = false;
		machGunToggle.value = false;
		laserToggle.value = false;
		drillToggle.value = false;
		uberLaserToggle.value = false;
		ulstrasoundToggle.value = false;
	}

	/// <summary>
	/// Selecting the shop tab also starts billing setup when purchasing is not yet available.
	/// </summary>
	public void OpenShopTab(){
		shopTabToggle.value = true;
		// UpdateIabPrices is effectively the billing setup step; it does nothing once purchasing
		// is available.
		UpdateIabPrices();
	}

	/// <summary>
	/// Switches to the upgrade tab with HP selected; the OpenXUpgrade methods then clear that and
	/// choose their own section.
	/// </summary>
	public void OpenUpgradeTab(){
		upgradeTabToggle.value = true;
		HideAllUpgradeTabs();
		// HP acts as the default section whenever the upgrade tab is opened directly.
		hpToggle.value = true;
	}

	/// <summary>
	/// During the tutorial, locks the shop tab again and enables only the first bundle, so that the
	/// tutorial can only end through BuyBundle1.
	/// </summary>
	public void ShopTabOpened(){
		if(showTutorial){
			ToShopArrow.SetActive(false);
			shopTabToggle.GetComponent<Collider>().enabled = false;
			Buy1BundleBtn.enabled = true;
			Buy2BundleBtn.enabled = false;
			Buy3BundleBtn.enabled = false;
			Buy4BundleBtn.enabled = false;
			Buy5BundleBtn.enabled = false;
			Buy6BundleBtn.enabled = false;
		}
	}

	/// <summary>
	/// Each OpenXUpgrade method switches to the upgrade tab, clears the default HP selection and
	/// turns on one section.
	/// </summary>
	public void OpenFlamethrowerUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		flameToggle.value = true;
	}
	
	public void OpenShieldUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		shieldToggle.value = true;
	}

	/// <summary>
	/// Called by Show during the tutorial. Rocket is not in the list that HideAllUpgradeTabs
	/// clears.
	/// </summary>
	public void OpenRocketUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		rocketToggle.value = true;
	}

	public void OpenMachGunUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		machGunToggle.value = true;
	}

	public void OpenLaserUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		laserToggle.value = true;
	}

	public void OpenDrillUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		drillToggle.value = true;
	}

	public void OpenUberLaserUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		uberLaserToggle.value = true;
	}

	public void OpenUltrasoundUpgrade(){
		OpenUpgradeTab();
		HideAllUpgradeTabs();
		ulstrasoundToggle.value = true;
	}



	/// <summary>
	/// Reloads every stored value and re-checks the ad button without showing the menu again or
	/// touching the tutorial state.
	/// </summary>
	public void Refresh(){
		setVarablesDefault();
		LoadValues();

		if(Advertisement.isReady("rewardedVideoZone")){
			ShowAdvButton.SetActive(true);
		} else {
			ShowAdvButton.SetActive(false);
		}
	}

	//update iab prices from screen
	public void UpdateIabPrices () {

		//check if in-app purchases are Supported 
		if(SA_Singleton<UM_InAppPurchaseManager>.instance.IsPurchasingAvailable) {
		} else {
			//lets init store
			UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
			// When purchasing is not yet available it subscribes to the connect event and starts
			// the store. The handler removes itself on first call, so each attempt adds only one
			// subscription.
			SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		}
	}

	/// <summary>
	/// Runs once per Init. On success it calls UpdateIabPrices again, which now finds purchasing
	/// available and does nothing more; on failure it only logs.
	/// </summary>
	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		// Unsubscribing first stops a later connect event from calling this handler twice.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;

		if(result.isSuccess) {
			//now, when IAB initiated, we can start loading our prices
			UpdateIabPrices();
		} else {
			UnityEngine.Debug.Log("Failed to connect");
		}
	}
	
	
	/// <summary>
	/// Inside the tutorial this ends the tutorial and grants 30 premium and 100 energy directly,
	/// with no store call. Outside it, it starts a normal store purchase of bundle1.
	/// </summary>
	public void BuyBundle1() {
		// The tutorial branch restores the real price label, clears the flag, persists completion
		// and re-enables every control ShowTutorial and ShopTabOpened turned off.
		if(showTutorial){
			ShopTutorialArrow.SetActive(false);
			ExitArrow.SetActive(true);
			bundle1Price.text = "0.99$";
			showTutorial = false;
			// Persisted so that the tutorial can be skipped on later visits. showTutorial is only
			// read here, so whatever sets it from this key does so from outside this class.
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("upgrade_tutorial_complete", 1);
			// escHandler is re-enabled here, so back-key handling is off during the tutorial.
			escHandler.enabled = true;
			//activate controls
			shopTabToggle.GetComponent<Collider>().enabled = true;
			upgradeTabToggle.GetComponent<Collider>().enabled = true;
			hpToggle.GetComponent<Collider>().enabled = true;
			shieldToggle.GetComponent<Collider>().enabled = true;
			flameToggle.GetComponent<Collider>().enabled = true;
			machGunToggle.GetComponent<Collider>().enabled = true;
			laserToggle.GetComponent<Collider>().enabled = true;
			drillToggle.GetComponent<Collider>().enabled = true;
			uberLaserToggle.GetComponent<Collider>().enabled = true;
			ulstrasoundToggle.GetComponent<Collider>().enabled = true;
			boostsToggle.GetComponent<Collider>().enabled = true;
			//buttons
			GetEnergyBtn.enabled = true;
			GetPowerBtn.enabled = true;
			CloseBtn.enabled = true;
			Buy2BundleBtn.enabled = true;
			Buy3BundleBtn.enabled = true;
			Buy4BundleBtn.enabled = true;
			Buy5BundleBtn.enabled = true;
			Buy6BundleBtn.enabled = true;
			ShowAdvButton.GetComponent<Collider>().enabled = true;
			
			//add bundle1
			power+=30;
			// The balances are saved straight away, and the dialog shows the same amounts, 30 and
			// 100.
			energy+=100f;
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("donat_currency",power);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			//Show thank you dialog
			SuscessIAPDialog.SetBoughtAmount(30,100);
			// The dialog is shown last, after the balances are saved.
			SuscessIAPDialog.Show();
		} else {
			// Subscribes just before buying; OnPurchaseFlowFinishedAction unsubscribes itself, so
			// each purchase adds and removes exactly one handler.
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
			SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle1");
		}
	}
	
	/// <summary>
	/// Bundles 2 to 6 always go through the store, even during the tutorial, though ShopTabOpened
	/// disables their buttons then.
	/// </summary>
	public void BuyBundle2() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle2");
	}
	
	public void BuyBundle3() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle3");
	}
	
	public void BuyBundle4() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle4");
	}
	
	public void BuyBundle5() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle5");
	}
	
	public void BuyBundle6() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase("bundle6");
	}
	

	
	//Fired when purchase flow is finished
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
		// Removed first so that each purchase flow triggers this handler only once, whatever the
		// result.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		
		// Grants are applied only on success and chosen by product id. Each branch adds both
		// currencies, records the sale with Unity Analytics and sets the dialog amounts before the
		// shared save below.
		if(result.isSuccess) {
			
			// Amounts per id: bundle1 gives 30 and 100, bundle2 100 and 350, bundle3 250 and 800,
			// bundle4 560 and 2000, bundle5 1500 and 5000, bundle6 3000 and 10000, premium first
			// and energy second.
			if(result.product.id.Equals("bundle1")){
				//add power and energy
				power+= 30;
				energy+=100f;
				// The decimal amount and currency code passed here go to the analytics service and
				// do not affect the grant.
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle1", 0.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(30,100);
			} else if(result.product.id.Equals("bundle2")){
				//add power and energy
				power+= 100;
				energy+=350f;
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle2", 2.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(100,350);
			}else if(result.product.id.Equals("bundle3")){
				//add power and energy
				power+= 250;
				energy+=800f;
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle3", 2.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(250,800);
			}else if(result.product.id.Equals("bundle4")){
				//add power and energy
				power+= 560;
				energy+=2000f;
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle4", 2.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(560,2000);
			}else if(result.product.id.Equals("bundle5")){
				//add power and energy
				power+= 1500;
				energy+=5000f;
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle5", 2.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(1500,5000);
			}else if(result.product.id.Equals("bundle6")){
				//add power and energy
				power+= 3000;
				energy+=10000f;
				UnityEngine.Cloud.Analytics.UnityAnalytics.Transaction ("bundle6", 2.99m, "USD");
				SuscessIAPDialog.SetBoughtAmount(3000,10000);
			}
			// Both balances are saved after any success, even for an id that matches no branch.
			// The on-screen labels are not refreshed here.
			SecPlayerPrefs.SecurePlayerPrefs.SetInt("donat_currency",power);
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat("energy",energy);
			//Show thank you dialog
			SuscessIAPDialog.Show();
		} else {
			UnityEngine.Debug.Log("Product " + result.product.id + " purchase Failed");
		}
	}
	
	private void StoreIAPToPref(int power, int energy){
		int storedPower = 0, storedEnergy = 0;
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("PowerFromIab")){
			storedPower = SecPlayerPrefs.SecurePlayerPrefs.GetInt("PowerFromIab");
		} 
		if(SecPlayerPrefs.SecurePlayerPrefs.HasKey("EnergyFromIab")){
			storedEnergy = SecPlayerPrefs.SecurePlayerPrefs.GetInt("EnergyFromIab");
		}
		storedPower+=power;
		storedEnergy+=energy;
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("PowerFromIab",storedPower);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("EnergyFromIab",storedEnergy);
	}

	/// <summary>
	/// Opens the get-energy dialog and disables every collider under this menu. The caller returns
	/// right after, so nothing is charged.
	/// </summary>
	private void OpendGetMoreEnergyDialog(){
		getEnergyDialog.Show();
		//disable control
		DeactivateControls();
	}

	/// <summary>
	/// Same pattern for the premium currency, used only by the ultrasound quick buy.
	/// </summary>
	private void OpendGetMorePowerDialog(){
		GetPowerDialog.Show();
		//disable control
		DeactivateControls();
	}

	/// <summary>
	/// Disables every collider in this object's children, including inactive ones only if the
	/// engine returns them. ActivateControls re-enables the same set.
	/// </summary>
	public void DeactivateControls(){
		//deactivate all controls;
		Collider[] colliders = this.gameObject.GetComponentsInChildren<Collider>();
		// Dialogs that sit under this object lose their colliders as well, so a dialog that must
		// stay clickable has to be outside this hierarchy.
		foreach(Collider col in colliders){
			col.enabled = false;
		}
	}

	/// <summary>
	/// Re-enables every child collider in one go, including the ones the tutorial had disabled.
	/// Calling it during the tutorial therefore unlocks the whole menu.
	/// </summary>
	public void ActivateControls(){
		//activate all controls;
		Collider[] colliders = this.gameObject.GetComponentsInChildren<Collider>();
		foreach(Collider col in colliders){
			col.enabled = true;
		}
	}

	#region adv
	/// <summary>
	/// Plays a rewarded video and, only when it finishes, shows the reward menu with a random
	/// amount. The reward menu is expected to apply the energy, since this method does not change
	/// energy itself.
	/// </summary>
	public void ShowAdv(){
		// Does nothing when no ad is ready, which can happen if readiness changed after the button
		// was shown.
		if(Advertisement.isReady("rewardedVideoZone")){
			// pause asks the ad system to pause the game while the video plays.
			Advertisement.Show("rewardedVideoZone", new ShowOptions{
				pause = true,
				resultCallback = result => {
					//give reward
					if(result == ShowResult.Finished){
						// For example, with minAdsRevard 5 and maxAdsRevard 10 the integer
						// Range(5, 11) returns 5 to 10 inclusive. Skipped or failed videos give
						// nothing.
						energyEarnedMenu.SetEarnedEnergyAmount(UnityEngine.Random.Range(minAdsRevard,maxAdsRevard + 1));
						energyEarnedMenu.Show();
					}
				}
			});
		}
	}
	#endregion

	/// <summary>
	/// Hook for tab changes. It re-applies the font swap because a tab switch can activate labels
	/// that the previous search missed.
	/// </summary>
	public void OnUpgradeTabChanged(){
		ChangeFontIfArabic();
	}

	/// <summary>
	/// English, Italian, Russian and Ukrainian keep their current fonts; every other language gets
	/// OtherLangFont, and Arabic also gets tighter spacing.
	/// </summary>
	private void ChangeFontIfArabic(){
		// Languages are compared as exact strings, so a name that differs in case or spelling
		// falls into the font-swap branch.
		if(!Localization.language.Equals("English") && !Localization.language.Equals("Italian") && !Localization.language.Equals("Russian") && !Localization.language.Equals("Ukrainian")){
			SetFontForLang(Localization.language.Equals("Arabic"));
		}
	}

	/// <summary>
	/// Swaps the bitmap font of every active UILabel in the scene, not only this menu's labels, and
	/// for Arabic sets horizontal spacing to -4.
	/// </summary>
	private void SetFontForLang(bool arab){
		// FindObjectsOfType returns only active objects, so labels activated later keep their old
		// font until this runs again.
		UILabel[] labels = GameObject.FindObjectsOfType<UILabel>();
		foreach(UILabel label in labels){
			label.bitmapFont = OtherLangFont;
			// Non-Arabic languages keep each label's existing spacing; nothing here resets a -4
			// spacing left by an earlier Arabic pass.
			if(arab){
				label.spacingX = -4;	
			}
		}
	}
	#endregion
}
