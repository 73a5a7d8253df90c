/*
 * A header or row button for the main grid. In Start it takes the next number from
 * LayoutButtonCreater's shared counters. On Push it asks OptionManager.Super_LayoutChange for a
 * state and tints the matching cells in LayoutBtn_image either opaque (alpha 1) or faded (alpha
 * gre). Height chooses column behaviour over row behaviour. The cell indices follow the order
 * ButtonInstance creates cells when Create_Left is false, where columns 7 and 9 hold only rows 0,
 * 2 and 4.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LayoutButton_H_and_W : MonoBehaviour
{
    public TextMeshProUGUI text;
    private int mynumber;

    private int which;
    public bool Height;

    private float gre = 0.2f;

    

    // Start is called before the first frame update
     void Start()
    {
        // For header buttons, which is the column's first cell index. Columns 0 to 7 start at
        // 5*mynumber, while columns 8 and 9 start 2 earlier because column 7 has only 3 cells:
        // column 8 starts at 38 and column 9 at 43.
        if (Height == true)
        {
            mynumber = LayoutButtonCreater.Number_H();
            if(mynumber < 8)
            {
                which = mynumber * 5;
            }
            else
            {
                {
                    which = mynumber * 5-2;
                }
            }
        }

        else
        {
            // For row buttons, which is 10 in either branch; only mynumber, the row, picks cells
            // in Push.
            mynumber = LayoutButtonCreater.Number_W();
            if (mynumber % 2 == 0)
            {
                which = 10;
            }
            else
            {
                which = 10;
            }
        }
    }

    public void Push()
    {
        // A true result paints the cells opaque; false paints them at alpha 0.2.
        bool color_flag = OptionManager.Super_LayoutChange(mynumber, Height, which);

        if (Height == true)
        {
            if (color_flag == true)
            {
                // Columns 7 and 9 have three cells and all others have five: column 7 covers 35 to
                // 37, and column 9 covers 43 to 45.
                if (mynumber < 7 || mynumber == 8)
                {
                    for (int i = which; i < which + 5; i++)
                    {
                        LayoutButtonCreater.LayoutBtn_image[i].color = new Color(1f, 1f, 1f, 1f);
                    }
                }
                else
                {
                    for (int i = which; i < which + 3; i++)
                    {
                        LayoutButtonCreater.LayoutBtn_image[i].color = new Color(1f, 1f, 1f, 1f);
                    }
                }
            }
            else
            {
                if (mynumber < 7 || mynumber == 8)
                {
                    for (int i = which; i < which + 5; i++)
                    {
                        LayoutButtonCreater.LayoutBtn_image[i].color = new Color(1f, 1f, 1f, gre);
                    }

                }
                else
                {
                    for (int i = which; i < which + 3; i++)
                    {
                        LayoutButtonCreater.LayoutBtn_image[i].color = new UnityEngine.Color(1f, 1f, 1f, gre);
                    }

                }
            }
        }

        else
        {
            if (color_flag == true)
            {
                // Even rows (0, 2, 4) exist in all ten columns. Columns 0 to 6 use row + 5*column.
                // Column 7 stores its three rows packed, so row r is at 35 + r/2. Column 8 starts
                // at 38, and column 9 stores its rows packed from 43. For row 2 this gives 2, 7,
                // 12, 17, 22, 27, 32, 36, 40 and 44.
                if (mynumber % 2 == 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if (i<7)
                        {
                            int number = mynumber + (5 * i);

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, 1f);
                        }
                        else
                        {
                            int number;

                            if (i == 7)
                            {
                                number = mynumber + (5 * i - mynumber / 2 );

                                Debug.Log("i == 7 or 9: number :" + number);
                            }
                            else if (i == 8)
                            {
                                number = mynumber + (5 * i  - 2);

                                Debug.Log("i == 8: number :" + number);
                            }
                            else
                            {
                                number = mynumber + (5 * i - mynumber / 2 - 2);

                                Debug.Log("i == 9: number :" + number);
                            }

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, 1f);
                        }
                    }
                }
                else
                {
                    // Odd rows (1, 3) are absent from columns 7 and 9, which leaves eight cells.
                    // Columns 0 to 6 use row + 5*column, and when i is 7 the loop reaches column 8
                    // at row + 38 (39 for row 1, 41 for row 3).
                    for (int i = 0; i < 8; i++)
                    {
                        if (i < 7)
                        {
                            int number = mynumber + (5 * i);

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, 1f);
                        }
                        else
                        {
                            int number;
                            number = mynumber + (5*(i+1) - 2);

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, 1f);
                        }
                    }

                }
            }
            else
            {
                // Same cell indices as the branch above, tinted at alpha gre instead.
                if (mynumber % 2 == 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if (i < 7)
                        {
                            int number = mynumber + (5 * i);

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, gre);
                        }
                        else
                        {
                            int number;
                            if(i == 7)
                            {
                                number = mynumber + (5 * i - mynumber / 2 );

                                Debug.Log("i == 7: number :" + number);
                            }
                            else if(i == 8)
                            {
                                number = mynumber + (5 * i - 2);

                                Debug.Log("i == 8: number :" + number);
                            }
                            else
                            {
                                number = mynumber + (5 * i - mynumber / 2 -2);

                                Debug.Log("i == 9: number :" + number);
                            }

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f,gre);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (i < 7)
                        {
                            int number = mynumber + (5 * i);

                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, gre);
                        }
                        else
                        {
                            int number;
                           
                                number = mynumber + (5 * (i + 1) - 2);
                            
                            LayoutButtonCreater.LayoutBtn_image[number].color = new Color(1f, 1f, 1f, gre);
                        }
                    }

                }
            }
        }
    }
}
