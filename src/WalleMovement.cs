using UnityEngine;

//Movimiento del Wall-e
public class WalleMovement : MonoBehaviour
{
    //Velocidad y dirección del movimiento
    public float moveSpeed;
    public bool moveRight;

    //Chusiclador de paredes
    public Transform wallCheck;
    public float wallCheckRadious;
    public LayerMask whatIsWall;
    private bool hittingWall;

	void Start ()
	{
		
	}
	
	void Update ()
	{

        //Inicializa el chusiclador de para de la wall-e de manera que se seleccionen nuevos capas y si la detecta se hay una pared se le da la osportunidad de simpre elegir la otra dirección
        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadious, whatIsWall);
        if(hittingWall)
        {
            moveRight = !moveRight;
        }
		
		//Miraremos si nos han dicho de moverse a la derecha
		if(moveRight)
		{
			//Rotar a la derecha
			transform.localScale = new Vector3(4f, 4f, 4f);
			
			//Hacer que nos movamos a la derecha
			GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
		}
		else
		{
			//Rotar a la izquierda
			transform.localScale = new Vector3(-4f, 4f, 4f);
			
			//Hacer que nos movamos a la izquierda
			GetComponent<Rigidbody2D>().velocity = new Vector2(-moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
		}
	}
}
