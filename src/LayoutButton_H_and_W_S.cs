/*
 * A header or row button for the second grid. Start takes the next number from the _S counters.
 * Push asks OptionManager.Super_LayoutChange_S for a state and paints the column's or row's cells
 * in LayoutBtn_image_S opaque on 0 or at alpha gre on 1; any other value changes nothing. That
 * grid is full and built column by column, so column c covers 5c to 5c + 4, and row r sits at r +
 * 5*column in all ten columns.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LayoutButton_H_and_W_S : MonoBehaviour
{
    private int mynumber;

    private int which;
    public bool Height;

    private float gre = 0.2f;

    // Start is called before the first frame update
     void Start()
    {
        if (Height == true)
        {
            mynumber = LayoutButtonCreater.Number_H_S();
            which = mynumber * 5;
        }

        else
        {
            mynumber = LayoutButtonCreater.Number_W_S();
            // which is not used for rows here, but it is still passed to Super_LayoutChange_S.
            which = 10;
        }
    }

    public void Push()
    {
        int color_flag = OptionManager.Super_LayoutChange_S(mynumber, Height, which);

        if (Height == true)
        {
            if (color_flag == 0)
            {
               
                    for (int i = which; i < which + 5; i++)
                    {
                    LayoutButtonCreater.LayoutBtn_image_S[i].color = new Color(1f, 1f, 1f, 1f);
                    }
              
            }
            else if(color_flag==1)
            {
               
                    for (int i = which; i < which + 5; i++)
                    {
                    LayoutButtonCreater.LayoutBtn_image_S[i].color = new Color(1f, 1f, 1f, gre);
                    }

               
            }
        }

        else
        {
            if (color_flag == 0)
            {
               
                    // Ten cells, one in each column, stepping by 5: for row 3 they are 3, 8, 13
                    // and so on up to 48.
                    for (int i = 0; i < 10; i++)
                    {
                        int number = mynumber + (5 * i);

                    LayoutButtonCreater.LayoutBtn_image_S[number].color = new Color(1f, 1f, 1f, 1f);
                         
                    }
               
            }
            else if(color_flag == 1)
            {
                
                    for (int i = 0; i < 10; i++)
                    {
                        int number = mynumber + (5 * i);

                    LayoutButtonCreater.LayoutBtn_image_S[number].color = new Color(1f, 1f, 1f, gre);

                    }

            }
        }
    }
}
