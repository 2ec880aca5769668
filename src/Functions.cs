using UnityEngine;

public class Functions : MonoBehaviour {
	
	/* Connverte una stringa in un intero */
	public int LetterToInt (string str) {
		
		// Files a to h map to 1 to 8; any other string returns 0.
		if (str == "a") return 1;
		if (str == "b") return 2;
		if (str == "c") return 3;
		if (str == "d") return 4;
		if (str == "e") return 5;
		if (str == "f") return 6;
		if (str == "g") return 7;
		if (str == "h") return 8;
		
		return 0;			
	}
	
	/* Converte un intero in una stringa */
	public string IntToLetter (int num) {
		
		// Index 0 is a placeholder so file numbers 1 to 8 index directly; values outside 0 to 8
		// throw.
		string[] list = new string[9] {"_","a", "b", "c", "d", "e", "f", "g", "h"};		
		return list[num];
		
	}
	
	/* Converte una Notazione in un Nome */
	public string NotationToName (string str) {
		
		// Pawn is lowercase "p" while the others are uppercase; unmatched input returns "Error".
		if (str == "p") return "Pawn";
		if (str == "R") return "Rook";
		if (str == "N") return "Knight";
		if (str == "B") return "Bishop";
		if (str == "Q") return "Queen";	
		if (str == "K") return "King";
		
		
		return "Error";
		
	}
	
	
}
