/*
 * Wraps a GuardedObject record behind properties that keep its status fields consistent with its
 * existence status. It raises events when text, status or coordinates change, and draws the unit
 * onto a Graphics surface as a circle, a rectangular cell or a car. The setters for StAction,
 * StExpression, StDevice, StConnect, StProcessing, StTechnologists, IsIncludes, ToolTipText and
 * Text check stExist first, and replace the incoming value with None, false or an empty string
 * when the record is not Exist. Setting StExist to anything else clears the other statuses, so
 * StExist must be assigned before them, as CopyGuardUnit does. GeographPoint pairs a coordinate
 * with a detection time and is kept in the HistoryGC list.
 */
using System;
using System.Drawing;
using Ixtario.Monitoring;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtario.Controls
{
  public class GuardUnit
  {
    /// <summary>
    /// Every property reads and writes this record; GuardUnit keeps no copy of the status values
    /// itself.
    /// </summary>
    protected GuardedObject GrdObj;
    
    /// <summary>
    /// Set to true only by the three-argument constructor; when true, PaintCirc and PaintPict both
    /// hand over to PaintCar.
    /// </summary>
    private bool mooved=false;
    private int idCentralMonitoring;

    public Color CurrentBorderColor;
    public Rectangle OutRectangle;

    /// <summary>
    /// PaintPict uses only this font's family; the 8-point size is ignored because the text size is
    /// fitted to the cell width.
    /// </summary>
    public Font FontGU;

    public ListViewItem LVItem;

    /// <summary>
    /// Uses the given record as is; mooved stays false and HistoryGC stays null.
    /// </summary>
    public GuardUnit(GuardedObject grdobj)
    {
      GrdObj=grdobj;
      FontGU=new Font("Arial",8);
    }

    public GuardUnit(int id,int num)
    {
      GrdObj=new GuardedObject(id,num);
      FontGU=new Font("Arial",8);
    }
    /// <summary>
    /// Builds a unit that is always drawn as a car and starts with an empty HistoryGC list.
    /// toolTipText is written straight into the record, so the ToolTipText setter's stExist check
    /// does not apply here.
    /// </summary>
    public GuardUnit(int id, int num, string t)
    {
      GrdObj = new GuardedObject(id, num);
      GrdObj.toolTipText = t;

      FontGU = new Font("Arial", 8);

      //Imitation of mooved GU
      mooved = true;
      HistoryGC = new List<GeographPoint>();
    }

    /// <summary>
    /// IDObj and NumObj are read-only; PaintPict draws NumObj when textShow is false.
    /// </summary>
    public int IDObj
    {
      get
      {return GrdObj.idObj;}
    }
    public int NumObj
    {
      get
      {return GrdObj.numObj;}
    }

    /// <summary>
    /// While the record exists, the stored text is capped at five characters, so "ABCDEFG" becomes
    /// "ABCDE"; otherwise it is forced to an empty string.
    /// </summary>
    public string Text
    {
      get
      {return GrdObj.text;}
      set 
      {
        string oldText=GrdObj.text;
        if(GrdObj.stExist==enumStatusExist.Exist)
        {
          // value must not be null while the record exists, because its Length is read.
          if(value.Length>5)
            GrdObj.text=value.Substring(0,5);
          else
            GrdObj.text=value;
        }
        else
        GrdObj.text="";

        // The event fires only when the stored text really changed, so assigning "ABCDEFG" over a
        // stored "ABCDE" raises nothing. Handlers receive the previous text and already see the
        // new value through Text.
        if(oldText!=GrdObj.text)if(TextChange!=null)TextChange(this,oldText);}
    }

    /// <summary>
    /// Unlike the status properties, Level is passed through without any stExist check.
    /// </summary>
    public int Level
    {
      get
      {
        return GrdObj.Level;
      }
      set
      {
        GrdObj.Level = value;
      }
    }

    public enumStatusExist StExist
    {
      get
      {return GrdObj.stExist;}
      set 
      {
        GrdObj.stExist=value;
        // On leaving Exist, every dependent field is cleared. Text and StProcessing go through
        // their own setters, so TextChange may fire (when the old text was non-empty) and
        // StatusChange fires with None. The other fields are written directly, without events.
        if(GrdObj.stExist!=enumStatusExist.Exist)
        {
          GrdObj.stAction=enumStatusAction.None;
          GrdObj.stExpression=enumStatusExpression.None;
          GrdObj.stDevice=enumStatusDevice.None;
          GrdObj.stConnect=enumStatusConnect.None;
          GrdObj.stTechnologists=enumStatusTechnologists.None;
          GrdObj.isIncludes=false;
          GrdObj.toolTipText="";
          this.Text="";
          this.StProcessing = enumStatusProcessing.None;
          
        }
      }
    }
    /// <summary>
    /// StatusChange fires with None on every assignment, even when the value is unchanged or the
    /// record does not exist.
    /// </summary>
    public enumStatusAction StAction
    {
      get
      {return GrdObj.stAction;}
      set 
      {
        if(GrdObj.stExist==enumStatusExist.Exist)
          GrdObj.stAction=value;
        else
          GrdObj.stAction=enumStatusAction.None;

        if(StatusChange!=null)StatusChange(this,enumMoveOnAlarm.None);
      }
    }
    public enumStatusExpression StExpression
    {
      get
      {return GrdObj.stExpression;}
      set 
      {
        bool newAlarm=false;
        if(GrdObj.stExist==enumStatusExist.Exist)
        {
          // The InAlarm flag is raised only on a switch into a new non-None expression status.
          // Setting the same value again or returning to None raises StatusChange with None.
          if(value!=enumStatusExpression.None && value!=GrdObj.stExpression)
            newAlarm=true;  

          GrdObj.stExpression=value;}
        else
          GrdObj.stExpression=enumStatusExpression.None;

        // Examples: None to Alarm gives InAlarm, and Alarm to ConfirmedAlarm also gives InAlarm
        // because it is a change to a non-None value. When the record is not Exist the argument is
        // always None.
        if(StatusChange!=null)StatusChange(this,newAlarm?enumMoveOnAlarm.InAlarm:enumMoveOnAlarm.None);
        
      }
    }
    public enumStatusDevice StDevice
    {
      get
      {return GrdObj.stDevice;}
      set 
      {
        bool newAlarm=false;
        if(GrdObj.stExist==enumStatusExist.Exist)
        {
          // Only a new transition into Alarm raises InBadOrder; a repeated Alarm raises None.
          if(value==enumStatusDevice.Alarm && value!=GrdObj.stDevice)
            newAlarm=true;  
                    
          GrdObj.stDevice=value;
        }
        else
          GrdObj.stDevice=enumStatusDevice.None;

        // Example: Normal to Alarm gives InBadOrder, while Alarm to Normal, or Alarm set again,
        // gives None.
        if(StatusChange!=null)StatusChange(this,newAlarm?enumMoveOnAlarm.InBadOrder:enumMoveOnAlarm.None);

      }
    }
    public enumStatusConnect StConnect
    {
      get
      {return GrdObj.stConnect;}
      set 
      {
        bool newAlarm=false;
        if(GrdObj.stExist==enumStatusExist.Exist)
        {
          // Mirrors StDevice: only a fresh switch into Alarm counts. For example, Normal to Alarm
          // gives WhenConnectionIsBroken, and a repeated Alarm gives None.
          if(value==enumStatusConnect.Alarm && value!=GrdObj.stConnect)
            newAlarm=true;  

          GrdObj.stConnect=value;
        }
        else
          GrdObj.stConnect=enumStatusConnect.None;

        if(StatusChange!=null)StatusChange(this,newAlarm?enumMoveOnAlarm.WhenConnectionIsBroken:enumMoveOnAlarm.None);

      }
    }
    public enumStatusProcessing StProcessing
    {
      get
      {return GrdObj.stProcessing;}
      set 
      {
        bool newAlarm=false;
        if(GrdObj.stExist==enumStatusExist.Exist)
        {
          // Any change to a non-None processing status raises InProcessing.
          if(value!=enumStatusProcessing.None && value!=GrdObj.stProcessing)
            newAlarm=true;  

          GrdObj.stProcessing=value;
        }
        else
          GrdObj.stProcessing=enumStatusProcessing.None;

        if(StatusChange!=null)StatusChange(this,newAlarm?enumMoveOnAlarm.InProcessing:enumMoveOnAlarm.None);
        
      }
    }
    /// <summary>
    /// StTechnologists, IsIncludes and ToolTipText follow the same stExist gate but raise no event.
    /// </summary>
    public enumStatusTechnologists StTechnologists
    {
      get
      {return GrdObj.stTechnologists;}
      set 
      {
        if(GrdObj.stExist==enumStatusExist.Exist)
          GrdObj.stTechnologists=value;
        else
          GrdObj.stTechnologists=enumStatusTechnologists.None;
      }
    }
    public bool IsIncludes
    {
      get
      {return GrdObj.isIncludes;}
      set 
      {
        if(GrdObj.stExist==enumStatusExist.Exist)
          GrdObj.isIncludes=value;
        else
          GrdObj.isIncludes=false;
      }
    }
    public string ToolTipText
    {
      get
      {return GrdObj.toolTipText;}
      set 
      {
        if(GrdObj.stExist==enumStatusExist.Exist)
          GrdObj.toolTipText=value;
        else
          GrdObj.toolTipText="";
      }
    }

    public PointF GeographCoordinat
    {
      get { return GrdObj.gc; }
      set 
      { 
          // The comparison is exact on floats. Assigning an equal coordinate raises no event, and
          // the handler receives the coordinate that was stored before.
          if (GrdObj.gc.X != value.X || GrdObj.gc.Y != value.Y)
          {
              PointF oldCoordinat = new PointF(GrdObj.gc.X, GrdObj.gc.Y);
              GrdObj.gc = value;
              if (GeographCoordinatChange != null) GeographCoordinatChange(this, oldCoordinat);
          }
      }
    }

    /// <summary>
    /// Draws a circle inside the box X, Y, W, H. GDI+ angles run clockwise from the x axis, so the
    /// 180 to 360 pie is the top half, coloured by device status, and 0 to 180 is the bottom half,
    /// coloured by connection status. A smaller inner ellipse shows the expression or action
    /// status.
    /// </summary>
    public void PaintCirc(Graphics G,bool newInterfase,bool textShow,int X,int Y,int W,int H,ColorsUnit myColors)
    {
      if(G==null)
        return;
      if (mooved)
      {
          PaintCar(G, newInterfase, X, Y, W, H, myColors);
          return;
      }

      // BlueViolet remains only if none of the tested enum values match.
      SolidBrush br=new SolidBrush(Color.BlueViolet); 
      
      if(StExist==enumStatusExist.Exist)
      {
        if(StDevice==enumStatusDevice.None)
          br.Color=myColors.ColDeviceNone;
        else if(StDevice==enumStatusDevice.Normal)
          br.Color=myColors.ColDeviceNormal;
        else if(StDevice==enumStatusDevice.Alarm)
          br.Color=myColors.ColDeviceAlarm;


        G.FillPie(br,new Rectangle(X,Y,W,H),180,180);

        if(StConnect==enumStatusConnect.None)
          br.Color=myColors.ColConnectNone;
        else if(StConnect==enumStatusConnect.Normal)
          br.Color=myColors.ColConnectNormal;
        else if(StConnect==enumStatusConnect.Alarm)
          br.Color=myColors.ColConnectAlarm;


        G.FillPie(br,new Rectangle(X,Y,W,H),0,180);

        // An expression alarm takes precedence; the action colours are used only when StExpression
        // is None, and newInterfase picks between the two palettes.
        if (StExpression == enumStatusExpression.Alarm)
        {
          br.Color = myColors.ColBkGrdAlarm;
        }
        else if(StExpression==enumStatusExpression.ConfirmedAlarm)
        {
          br.Color=myColors.ColBkGrdAttention;
        }
        else if(StExpression==enumStatusExpression.None)
        {
          if(StAction==enumStatusAction.None)
            br.Color=myColors.ColBkGrdNone;
          else if(StAction==enumStatusAction.OnDuty)
          {
            if(newInterfase)
              br.Color=myColors.ColBkGrdActivN;
            else
              br.Color=myColors.ColBkGrdActiv;
          }
          else if(StAction==enumStatusAction.OffDuty)
          {
            if(newInterfase)
              br.Color=myColors.ColBkGrdPassivN;
            else
              br.Color=myColors.ColBkGrdPassiv;
          }
          else if(StAction==enumStatusAction.HalfDuty)
            br.Color=myColors.ColBkGrdHalfActiv;
        }
        
        // The inner ellipse starts at 0.2 of the box size with a size of W/1.7. For W=20 it starts
        // 4 px in and is about 11.8 px wide, which leaves the half-circle colours visible as a
        // ring.
        G.FillEllipse(br,new RectangleF(X+W/5F,Y+H/5F,W/1.7F,H/1.7F));
      }
      else
      {
        if(StExist==enumStatusExist.None)
          br.Color=myColors.ColBkGrdNone;
        else if(StExist==enumStatusExist.Del)
          br.Color=myColors.ColBkGrdDel;
        // A record that does not exist is drawn as one full circle in the None or Del colour, with
        // no status halves.
        G.FillEllipse(br,new Rectangle(X,Y,W,H));
      }

      br.Dispose();br=null;
    }

    /// <summary>
    /// Draws only the car outline in colour cb, at a pen width of 1.5. Both wheel arcs use a
    /// diameter of H*0.4, so they stay round whatever W is. Re-adding the path's points as a
    /// polygon closes the figure, joining the last body point back to the first wheel arc.
    /// </summary>
    public void PaintCarContour(Graphics G, Color cb, int X, int Y, int W, int H)
    {
        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
        float width = 1.5F;
        gp.AddArc(new RectangleF(X + W * 0.6F, Y + H * 0.6F, H * 0.4f, H * 0.4f), 0F, 180F);
        gp.AddArc(new RectangleF(X, Y + H * 0.6F, H * 0.4f, H * 0.4f), 0, 180);
        gp.AddLines(new PointF[] { new PointF(X, Y + H * 0.8f), new PointF(X, Y), new PointF(X + W * 0.6f, Y), new PointF(X + W * 0.8f, Y + H * 0.4f), new PointF(X + W, Y + H * 0.4f), new PointF(X + W, Y + H * 0.8f) });
        Pen pn = new Pen(cb, width);
        System.Drawing.Drawing2D.GraphicsPath gp2 = new System.Drawing.Drawing2D.GraphicsPath();
        gp2.AddPolygon(gp.PathPoints);
        G.DrawPath(pn, gp2);
        gp.Dispose();
        gp2.Dispose();
        pn.Dispose();
        pn = null;
    }

    /// <summary>
    /// Draws a filled car whose body, window and wheels show expression or action, device and
    /// connection status in turn. When the record does not exist nothing is drawn; only the brush
    /// is disposed.
    /// </summary>
    private void PaintCar(Graphics G, bool newInterfase, int X, int Y, int W, int H, ColorsUnit myColors)
    {
        if (G == null)
            return;

        SolidBrush br = new SolidBrush(Color.GreenYellow);

        if (StExist == enumStatusExist.Exist)
        {
            if (StExpression == enumStatusExpression.Alarm)
            {
                br.Color = myColors.ColBkGrdAlarm;
            }
            else if (StExpression == enumStatusExpression.ConfirmedAlarm)
            {
                br.Color = myColors.ColBkGrdAttention;
            }
            else if (StExpression == enumStatusExpression.None)
            {
                if (StAction == enumStatusAction.None)
                    br.Color = myColors.ColBkGrdNone;
                else if (StAction == enumStatusAction.OnDuty)
                {
                    if (newInterfase)
                        br.Color = myColors.ColBkGrdActivN;
                    else
                        br.Color = myColors.ColBkGrdActiv;
                }
                else if (StAction == enumStatusAction.OffDuty)
                {
                    if (newInterfase)
                        br.Color = myColors.ColBkGrdPassivN;
                    else
                        br.Color = myColors.ColBkGrdPassiv;
                }
                else if (StAction == enumStatusAction.HalfDuty)
                    br.Color = myColors.ColBkGrdHalfActiv;
            }
            // The body runs along the top to 0.6W, slopes down to 0.8W at 0.4H, then goes to the
            // right edge and down to 0.8H. The wheels overlap the bottom fifth of the box.
            G.FillPolygon(br, new PointF[]{new PointF(X,Y), 
                                           new PointF(X+W*0.6f,Y), 
                                           new PointF(X+W*0.8f,Y+H*0.4f), 
                                           new PointF(X+W,Y+H*0.4f), 
                                           new PointF(X+W,Y+H*0.8f), 
                                           new PointF(X,Y+H*0.8f)});
            G.DrawPolygon(Pens.Black, new PointF[]{new PointF(X,Y), 
                                                                new PointF(X+W*0.6f,Y),
                                                                new PointF(X+W*0.8f,Y+H*0.4f),
                                                                new PointF(X+W,Y+H*0.4f),
                                                                new PointF(X+W,Y+H*0.8f),
                                                                new PointF(X,Y+H*0.8f)});
            
            if (StDevice == enumStatusDevice.None)
                br.Color = myColors.ColDeviceNone;
            else if (StDevice == enumStatusDevice.Normal)
                br.Color = myColors.ColDeviceNormal;
            else if (StDevice == enumStatusDevice.Alarm)
                br.Color = myColors.ColDeviceAlarm;

            // The window quadrilateral carries the device status colour.
            G.FillPolygon(br, new PointF[] { new PointF(X + W * 0.1f, Y + H * 0.1f), 
                                            new PointF(X + W * 0.6f, Y + H * 0.1f), 
                                            new PointF(X + W * 0.7f, Y + H * 0.3f), 
                                            new PointF(X + W * 0.1f, Y + H * 0.3f) });

            if (StConnect == enumStatusConnect.None)
                br.Color = myColors.ColConnectNone;
            else if (StConnect == enumStatusConnect.Normal)
                br.Color = myColors.ColConnectNormal;
            else if (StConnect == enumStatusConnect.Alarm)
                br.Color = myColors.ColConnectAlarm;
            // Each wheel is H*0.4 across. For W=40, H=20 the wheels are 8 px circles placed at X
            // and X+24, both filled with the connection colour.
            G.FillEllipse(br, new RectangleF(X, Y + H *0.6F, H * 0.4f, H * 0.4f));
            G.DrawEllipse(Pens.Black, new RectangleF(X, Y + H * 0.6F, H * 0.4f, H * 0.4f));
            G.FillEllipse(br, new RectangleF(X+W*0.6f, Y + H * 0.6F, H * 0.4f, H * 0.4f));
            G.DrawEllipse(Pens.Black, new RectangleF(X + W * 0.6f, Y + H * 0.6F, H * 0.4f, H * 0.4f));
        }
        br.Dispose(); br = null;
    }

    /// <summary>
    /// Draws the unit as a rectangular cell. The top 82% is filled with the expression or action
    /// colour, and a bottom strip shows connection status. Corner triangles mark technologist
    /// checks and IsIncludes, and the label is centred on top in the device status colour. Any
    /// exception raised while drawing is swallowed, which can leave the cell partly drawn.
    /// </summary>
    public void PaintPict(Graphics G, bool newInterfase, bool textShow, int X, int Y, int W, int H, ColorsUnit myColors)
    {
      if(G==null)
        return;

     if (mooved)
     {
         PaintCar(G, newInterfase, X, Y, W, H, myColors);
         return;
     }

     try
     {
         if (G == null)
             return;

         SolidBrush br = new SolidBrush(Color.BlueViolet);

         if (StExist == enumStatusExist.Exist)
         {
             if (StExpression == enumStatusExpression.Alarm)
             {
                 br.Color = myColors.ColBkGrdAlarm;
             }
             else if (StExpression == enumStatusExpression.ConfirmedAlarm)
             {
                 br.Color = myColors.ColBkGrdAttention;
             }
             else if (StExpression == enumStatusExpression.None)
             {
                 if (StAction == enumStatusAction.None)
                     br.Color = myColors.ColBkGrdNone;
                 else if (StAction == enumStatusAction.OnDuty)
                 {
                     if (newInterfase)
                         br.Color = myColors.ColBkGrdActivN;
                     else
                         br.Color = myColors.ColBkGrdActiv;
                 }
                 else if (StAction == enumStatusAction.OffDuty)
                 {
                     if (newInterfase)
                         br.Color = myColors.ColBkGrdPassivN;
                     else
                         br.Color = myColors.ColBkGrdPassiv;
                 }
                 else if (StAction == enumStatusAction.HalfDuty)
                     br.Color = myColors.ColBkGrdHalfActiv;
             }

             G.FillRectangle(br, new Rectangle(X, Y, W, H));

             // In the old interface, HalfDuty splits the upper area along its diagonal from the
             // top-left to the bottom-right corner. The upper-right triangle gets the passive
             // colour and the lower-left triangle gets the active colour.
             if (StExpression == enumStatusExpression.None && !newInterfase && StAction == enumStatusAction.HalfDuty)
             {
                 br.Color = myColors.ColBkGrdPassiv;
                 System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
                 gp1.AddLine(X, Y, X + W, Y + (int)(H * 0.82));
                 gp1.AddLine(X+W, Y + (int)(H * 0.82), X + W, Y);
                 gp1.AddLine(X + W, Y, X, Y);
                 G.FillPath(br, gp1);
                 gp1.Dispose();

                 br.Color = myColors.ColBkGrdActiv;
                 gp1 = new System.Drawing.Drawing2D.GraphicsPath();
                 gp1.AddLine(X, Y, X + W, Y + (int)(H * 0.82));
                 gp1.AddLine(X+W, Y + (int)(H * 0.82), X, Y + (int)(H * 0.82));
                 gp1.AddLine(X, Y + (int)(H * 0.82), X, Y);

                 G.FillPath(br, gp1); 
                 gp1.Dispose(); gp1 = null;
             }

             if (StConnect == enumStatusConnect.None)
                 br.Color = myColors.ColConnectNone;
             else if (StConnect == enumStatusConnect.Normal)
                 br.Color = myColors.ColConnectNormal;
             else if (StConnect == enumStatusConnect.Alarm)
                 br.Color = myColors.ColConnectAlarm;

             // The strip height is H minus the truncated 82% height; for H=50, (int)41 leaves a 9
             // px strip, so the two areas always cover the whole height.
             G.FillRectangle(br, new Rectangle(X, Y + (int)(H * 0.82), W, H - (int)(H * 0.82)));

             // Integer division shapes the corner triangles. For W=30 the top-left legs are W/4=7
             // px, while the top-right triangle starts at 7*3=21 and so spans 9 px.
             if (this.StTechnologists == enumStatusTechnologists.Checked)
             {
                 br.Color = Color.SteelBlue;
                 System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
                 gp1.AddLine(X, Y, X, Y + H / 4);
                 gp1.AddLine(X, Y + H / 4, X + W / 4, Y);
                 gp1.AddLine(X + W / 4, Y, X, Y);
                 G.FillPath(br, gp1);
                 gp1.Dispose();
                 gp1 = null;
             }

             if (this.IsIncludes)
             {
                 br.Color = Color.Olive;
                 System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
                 gp1.AddLine(X + W, Y, X + W, Y + H / 4);
                 gp1.AddLine(X + W, Y + H / 4, X + W / 4 * 3, Y);
                 gp1.AddLine(X + W / 4 * 3, Y, X + W, Y);
                 G.FillPath(br, gp1);
                 gp1.Dispose();
                 gp1 = null;
             }

             // The brush is left holding the device colour on purpose, because the label drawn
             // below uses it; device status is therefore shown as the text colour.
             if (StDevice == enumStatusDevice.None)
                 br.Color = myColors.ColDeviceNone;
             else if (StDevice == enumStatusDevice.Normal)
                 br.Color = myColors.ColDeviceNormal;
             else if (StDevice == enumStatusDevice.Alarm)
                 br.Color = myColors.ColDeviceAlarm;
         }
         else
         {
             if (StExist == enumStatusExist.None)
                 br.Color = myColors.ColBkGrdNone;
             else if (StExist == enumStatusExist.Del)
                 br.Color = myColors.ColBkGrdDel;
             G.FillRectangle(br, new Rectangle(X, Y, W, H));

             // For a record that does not exist, the label is drawn in the device None colour.
             br.Color = myColors.ColDeviceNone;
         }
         
         // Tries bold sizes from 2 upward and keeps one less than the first size whose sample
         // string is wider than W. If size 12 is the first too wide, the font is 11; reaching 95
         // gives 94. "AbdE" is measured for text labels and "0000" for numbers.
         int Ksize = 2;
         for (int i = 2; i < 96; i++)
         {
             using (Font ft = new Font(FontGU.FontFamily, (float)i, FontStyle.Bold))
             {
                 if (G.MeasureString(textShow ? "AbdE" : "0000", ft).Width > W || i == 95)
                 {
                     Ksize = i - 1;
                     break;
                 }
             }
         }

         // Text is drawn only when the fitted size is above 4, so very narrow cells show colour
         // alone. The text is centred in the upper 82% area, not in the strip.
         if (Ksize > 4)
         {

             Font ft2 = new Font(FontGU.FontFamily, (float)Ksize, FontStyle.Bold);
             StringFormat sf = new StringFormat();
             sf.Alignment = StringAlignment.Center;
             sf.LineAlignment = StringAlignment.Center;

             RectangleF brr = new RectangleF(X, Y, W, (int)(H * 0.82));

             if (textShow)
                 G.DrawString(this.Text, ft2, br, brr, sf);
             else
                 G.DrawString(this.NumObj.ToString(), ft2, br, brr, sf);

             sf.Dispose();
             sf = null;
             ft2.Dispose();
             ft2 = null;
         }

         br.Dispose();
         br = null;
     }
     catch
     {
     }
    }

    /// <summary>
    /// StExist is copied first so the later setters see the destination's new existence state.
    /// Every value passes through the destination's setters, so StatusChange fires at least five
    /// times and Text is capped again. IDObj and NumObj are not copied. HistoryGC is copied by
    /// reference, so afterwards both units share one list.
    /// </summary>
    public static void CopyGuardUnit(GuardUnit SourceGU,GuardUnit DistinationGU)
    {
      DistinationGU.StExist=SourceGU.StExist;
      DistinationGU.StAction=SourceGU.StAction;
      DistinationGU.StExpression=SourceGU.StExpression;
      DistinationGU.StDevice=SourceGU.StDevice;
      DistinationGU.StConnect=SourceGU.StConnect;
      DistinationGU.IsIncludes=SourceGU.IsIncludes;
      DistinationGU.StTechnologists=SourceGU.StTechnologists;      
      DistinationGU.Level=SourceGU.Level;
      DistinationGU.ToolTipText=SourceGU.ToolTipText;
      DistinationGU.Text=SourceGU.Text;
      DistinationGU.StProcessing = SourceGU.StProcessing;
      DistinationGU.GeographCoordinat = new PointF(SourceGU.GeographCoordinat.X, SourceGU.GeographCoordinat.Y);
      DistinationGU.HistoryGC = SourceGU.HistoryGC;
    }

    /// <summary>
    /// Compares identity, the statuses, Level, tooltip and text, but not the coordinate, HistoryGC,
    /// Mooved or IDCentralMonitoring. Two units that differ only in position therefore compare
    /// equal.
    /// </summary>
    public static bool CompareGU(GuardUnit firstGU,GuardUnit secondGU)
    {

        if (secondGU.IDObj == firstGU.IDObj && 
            secondGU.NumObj == firstGU.NumObj &&
            secondGU.StExist == firstGU.StExist &&
            secondGU.StAction == firstGU.StAction &&
            secondGU.StExpression == firstGU.StExpression &&
            secondGU.StDevice == firstGU.StDevice &&
            secondGU.StConnect == firstGU.StConnect &&
            secondGU.IsIncludes == firstGU.IsIncludes &&
            secondGU.StTechnologists == firstGU.StTechnologists &&
            secondGU.Level == firstGU.Level &&
            secondGU.ToolTipText == firstGU.ToolTipText &&
            secondGU.Text == firstGU.Text &&
            secondGU.StProcessing == firstGU.StProcessing)
          return true;
        else
          return false;
    }

    public bool Mooved
    {
        get { return mooved; }
    }

    /// <summary>
    /// Stored and returned as given; no other member of the class reads it.
    /// </summary>
    public int IDCentralMonitoring
    {
        get { return idCentralMonitoring; }
        set { idCentralMonitoring = value; }
    }

    #region Events
    /// <summary>
    /// A text change passes the previous text, and a status change passes the alarm class worked
    /// out by the setter.
    /// </summary>
    public delegate void DelegatOfTextChange(object source,string e);
    public delegate void DelegatOfStatusChange(object source,enumMoveOnAlarm alarm);
    /// <summary>
    /// The coordinate event passes the coordinate that was stored before the change.
    /// </summary>
    public delegate void DelegatOfLongLatChange(GuardUnit source, PointF e);

    /// <summary>
    /// Null unless the unit was built with the three-argument constructor or the list was assigned,
    /// for example by CopyGuardUnit.
    /// </summary>
    public List<GeographPoint> HistoryGC;

    public event DelegatOfTextChange TextChange;
    public event DelegatOfStatusChange StatusChange;
    public event DelegatOfLongLatChange GeographCoordinatChange;
    #endregion
  }

  /// <summary>
  /// Records one coordinate together with the time it was detected; both values are set only in the
  /// constructor and exposed read-only.
  /// </summary>
  public class GeographPoint
  {
      private PointF geographCoordinat;
      private DateTime timeDetection;

      public GeographPoint(PointF Coordinat, DateTime Detection)
      {
          geographCoordinat = Coordinat;
          timeDetection = Detection;
      }

      public PointF GeographCoordinat
      {
          get { return geographCoordinat; }
      }
      public DateTime TimeDetection
      {
          get { return timeDetection; }
      }
  }

}
