/*
 * Lays out buttons as a grid filling the whole screen. addButton stores label and callback pairs
 * in order. drawOnGui, called from a component's OnGUI, draws them row by row across ColCount
 * columns and runs a callback in the pass that reports its click.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TestCaseButtonLayout
{
    private class ListEntry
    {
        public DelegateVoid		deleg;
        public string    		text;

        public ListEntry(DelegateVoid deleg, string text)
        {
            this.text = text;
            this.deleg = deleg;
        }
    }

    public delegate void DelegateVoid();

    /// <summary>
    /// Kept within 1 to 10 by checkParametersRange, which runs before each draw and also in the
    /// editor from the components' OnDrawGizmos.
    /// </summary>
    public int ColCount = 2;

    private List<ListEntry>	mButtonList = new List<ListEntry>();

    public	void				addButton(string text 		 , DelegateVoid callback)
    {
        mButtonList.Add(new ListEntry(callback, text));
    }

    public	void checkParametersRange()
    {
        if (ColCount <= 0)
        {
            ColCount = 1;
        }
        if (ColCount > 10)
        {
            ColCount = 10;
        }
    }
	
    public	void	drawOnGui()
    {
        this.checkParametersRange();
        // Rows are the button count divided by columns, rounded up. For example, 7 buttons in 2
        // columns give 3, plus 1 for the remainder, so 4 rows each Screen.height/4 tall. With no
        // buttons the count is 0 and the method returns before dividing the height by zero.
        int btnline		= mButtonList.Count / ColCount;
        
        if ((mButtonList.Count % ColCount) != 0)
        {
            btnline++;
        }
        
        if (btnline <= 0) 
        {
            return;
        }

        float 	btn_h 	= (float)Screen.height/btnline;

        // Width of each button in a line.
        float 	btn_w	= (float)Screen.width/ColCount;

        var count = 0;
        foreach (ListEntry entry in mButtonList) 
        {
            // Index 5 with 2 columns lands in column 1, row 2.
            int x = count % ColCount;
            int y = count / ColCount;

            if (GUI.Button (new Rect (btn_w*x, btn_h*y,btn_w, btn_h), entry.text))
            {
                entry.deleg();
            }

            count++;
        }
    }
}
