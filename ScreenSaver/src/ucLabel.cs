using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ScreenSaver
{
    public class ucLabel : Control
    {
        private System.ComponentModel.IContainer components = null;
        // ==============기본 생성자==============
        public ucLabel() 
        {
            InitializeComponent();
        }
        // ==============그리기 관련 함수==============
        protected override void OnPaint(PaintEventArgs pe)
        {
            // 백 그라운드 버퍼 정의
            Bitmap bmp = new Bitmap(this.Width, this.Height);

            // 백그라운드 버퍼에 대한 그리기 심볼 정의
            Graphics bg = Graphics.FromImage(bmp);

            // 부모의 배경 그림으로 초기화(또는 배경 색상으로 초기화)
            bg.Clear(this.Parent.BackColor);                    

            // 텍스트 포맷 정의
            StringFormat drawFormat = new StringFormat();
            // Text is centered horizontally and aligned to the top of the label.
            drawFormat.Alignment = StringAlignment.Center; 
            drawFormat.LineAlignment = StringAlignment.Near;
            
            // 텍스트를 그리기 위한 텍스트 브러쉬 정의
            Brush brush = new SolidBrush(this.ForeColor);

            // 정의된 포맷과 브러쉬로 버퍼에 문자 쓰가
            bg.DrawString(this.Text, this.Font, brush, this.ClientRectangle, drawFormat);

            // 브러시 릴리스
            brush.Dispose();

            // 버퍼에 저장된 이미지를 생성하고자 하는 시점에 이미지 그리가
            pe.Graphics.DrawImage(bmp, 0, 0);

            // 버퍼로 사용하는 이미지 릴리스
            bmp.Dispose();

            // 버퍼에 그림을 그리기 위한 심볼 릴리스
            bg.Dispose();
        }

        // ==============배경 그리기 제외==============
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // OnPaintBackground메서드를 오버라이드 하면 부모의 그림 또는
            // 배경 색상이 보이지 않는 기법을 이용할 수 있다.
        }

        // ==============해제 관련 함수==============
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))  
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }        
    }
}
