/*
 * Shows long rules text in pages on a TextMesh: Show snaps the panel into view, wraps the text
 * argument into lines of at most countCharInLine characters and displays the first page, and the
 * arrow and close buttons page through it or report closing. Awake must run first, since it caches
 * the transform and creates the line list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class RulesController : SimpleMovement, IGameComponent {
    public tk2dSimpleButton[] buttons;
    public TextMesh mesh;
    public int countCharInLine = 50;

    public int countShowLines = 10;

    List<string> lines;
    int index;

    public override event DLogicEvent OnResult;

    public override void Show(params object[] args) {
        base.Show(args);
        index = 0;
        ConvertText(args[0] as string);
        SetTextMesh(index);
    }

    public void Next() {
        // Moves forward only if a line exists past this page, e.g. 25 lines at 10 per page go 0,
        // 10, 20 and then stay at 20.
        if (index + countShowLines < lines.Count) {
            index += countShowLines;
        }
        SetTextMesh(index);
    }

    public void Back() {
        if ((index -= countShowLines) < 0) {
            index = 0;
        }
        SetTextMesh(index);
    }

    void Awake() {
        Initialization();
        foreach (var button in buttons) {
            button.OnClickEnable += HandleOnClickEnable;
        }
        lines = new List<string>();
    }

    void Start() {
    }

    void Update() {
    }

    void HandleOnClickEnable(object sender, EventArgs e) {
        var button = sender as tk2dSimpleButton;
        switch (button.name) {
            case "close":
                OnResult(this, new LogicEventArgs("on_button", button.name)); break;

            case "arrow_left":
                Back(); break;
            
            case "arrow_right":
                Next(); break;
        }
    }

    void ConvertText(string inputText) {
        lines.Clear();
        string line = string.Empty;
        var words = inputText.Split(' ');

        for (int i = 0; i < words.Length; i++) {
            // Only a newline standing alone between spaces forces a break; one joined to a word
            // stays inside it.
            if (words[i] == "\n") {
                lines.Add(line);
                line = string.Empty;
                continue;
            }

            // Over-long words are cut into full-width pieces, each on its own line, and the
            // remainder is then wrapped like a normal word.
            while (words[i].Length > countCharInLine) {
                if (line.Length > 0) {
                    lines.Add(line);
                    line = string.Empty;
                }
                lines.Add(words[i].Substring(0, countCharInLine));
                words[i] = words[i].Remove(0, countCharInLine);
            }

            //условие полного наполнения текущей строки, если да то начинаем новую строку 
            if (line.Length + words[i].Length > countCharInLine) {
                lines.Add(line);
                line = string.Empty;
            }
            // Lines keep trailing spaces; with width 10, "aaaa bbbb cccc" gives "aaaa bbbb " and
            // then "cccc ".
            line += words[i] + " ";
        }
        lines.Add(line);//добавляем последнюю
    }

    void SetTextMesh(int index) {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < countShowLines && i + index < lines.Count; i++) {
            builder.AppendLine(lines[i+index]);
        }
        mesh.text = builder.ToString();
    }
}
