/*
 * Word-wraps text onto a TextMesh at countCharInLine characters and toggles its renderer for Show
 * and Hide. The Text property keeps the unwrapped text, so reading it back returns what was set
 * rather than the wrapped output.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class SimpleTextMesh : GameComponent, IGameComponent {

    TextMesh mesh;
	public int countCharInLine = 50;
    
    string textOriginal;
    public string Text {
        get {
            // Before any set, the first read caches whatever text the mesh already holds.
            return textOriginal ?? (textOriginal = mesh.text);
        }
        set {
            SetText(textOriginal = value);
        }
    }

    public override void Show(params object[] args) {
        // Show without arguments keeps the current text and only makes it visible.
        if (args.Length > 0) {
            Text = args[0] as string;
        }
        mesh.renderer.enabled = true;
    }

    public override void Hide(params object[] args) {
        mesh.renderer.enabled = false;
    }

    void Awake() {
        mesh = GetComponent<TextMesh>();
    }

    void SetText(string inputText) {
        int countLength = 0;

        StringBuilder builder = new StringBuilder();
        var words = inputText.Split(' ');

        for (int i = 0; i < words.Length; i++) {
            while (words[i].Length > countCharInLine) {
                if (countLength > 0) {
                    builder.AppendLine();
                    countLength = 0;
                }
                builder.AppendLine(words[i].Substring(0, countCharInLine));
                words[i] = words[i].Remove(0, countCharInLine);
            }

            //условие полного наполнения текущей строки, если да то начинаем новую строку 
            // Each word is counted with the space after it.
            if ((countLength += words[i].Length + 1) > countCharInLine + 1) {
                countLength = words[i].Length + 1;
                builder.AppendLine();
            }
            builder.Append(words[i] + " ");
        }
        mesh.text = builder.ToString();
    }
}
