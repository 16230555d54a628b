/*
 * Uncleared-question item that adds nothing beyond its base class behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class QuestionNotClearItemScript : QuestionItemBaseScript {
	
}
