CREATE TABLE IF NOT EXISTS users ("Id" serial PRIMARY KEY, "Email" text NOT NULL, "Password" text NOT NULL);
CREATE TABLE IF NOT EXISTS posts ("Id" serial PRIMARY KEY, "Title" text, "Description" text, "Image" text, "UserId" integer NOT NULL, "Posteddate" timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS admins ("AdminId" serial PRIMARY KEY, "Email" text NOT NULL, "Password" text NOT NULL);
