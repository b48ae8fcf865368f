/*
 * Fills the home, level, fail, success, rate and prompt labels with French text when the device
 * language is French and with English text for every other language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
	public Text PlayText;
	public Text NoAdsText;
	public Text RankText;
	public Text RateText;
	public Text aGameBytext;
	public Text RestorePurchaseText;
	public Text new_levels_add_text;
	public Text Levels_text;
	public Text fail_panel_replay;
	public Text fail_panel_change_level;
	public Text fail_panel_OOPS;
	public Text success_panel_next;
	public Text success_panel_change_level;
	public Text success_panel_AWESOME;
	public Text rate_panel_dialouge;
	public Text rate_panel_yes;
	public Text rate_panel_no;
	public Text continue_text;
	public Text skip_text;
	public Text tap_to_play;
	public Text cancel_text;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.systemLanguage == SystemLanguage.French)
		{
			PlayText.text = "Jouer";
			NoAdsText.text = "No pubs";
			RankText.text = "suivre";
			RateText.text = "Noter";
			aGameBytext.text = "Un jeu par";
			RestorePurchaseText.text = "Restaurer les achats";
			new_levels_add_text.text = "Des nouveaux niveaux toutes les semaines !";
			Levels_text.text = "NIVEAUX";
			fail_panel_OOPS.text = "OOPS !";
			fail_panel_replay.text = "Rejouer";
			fail_panel_change_level.text = "Changer de niveau";
			success_panel_AWESOME.text = "SUPER !";
			success_panel_next.text = "Suivant";
			success_panel_change_level.text = "Changer de niveau";
			tap_to_play.text = "Cliquer pour jouer";
			rate_panel_dialouge.text = "Aimez-vous ce jeu ?";
			rate_panel_no.text = "Non";
			rate_panel_yes.text = "Oui";
			continue_text.text = "Continuer ?";
			skip_text.text = "Passer";
			cancel_text.text = "Annuler";

		}else{
			PlayText.text = "Play";
			NoAdsText.text = "No Ads";
			RankText.text = "Follow";
			RateText.text = "Rate";
			aGameBytext.text = "A game by";
			RestorePurchaseText.text = "Restore purchase";
			new_levels_add_text.text = "New levels get added every week!";
			Levels_text.text = "LEVELS";
			fail_panel_OOPS.text = "OOPS!";
			fail_panel_replay.text = "Replay";
			fail_panel_change_level.text = "Change level";
			success_panel_AWESOME.text = "AWESOME!";
			success_panel_next.text = "Next";
			success_panel_change_level.text = "Change level";
			tap_to_play.text = "Tap to play";		
			rate_panel_dialouge.text = "Do you like the game?";
			rate_panel_no.text = "No";
			rate_panel_yes.text = "Yes";
			continue_text.text = "Continue?";
			skip_text.text = "Skip";
			cancel_text.text = "Cancel";
		}
	}
}
